using System.Security.Claims;

namespace PelneNo.Extensions
{
    public static class ClaimPrincipalExtensions
    {
        // a unify getter to handle get id number logic
        public static string GetIdNumber(this ClaimsPrincipal claimsPrincipal)
        {
            // Throws when there is no identity or its Name is null.
            var idNumber = claimsPrincipal.Identity?.Name ?? throw new ArgumentException("Can't access claim principal");
            return idNumber;
        }

        // a unify getter to handle get brokerage accounts logic
        public static List<string> GetBrokerageAccounts(this ClaimsPrincipal claimsPrincipal)
        {
            // Returns an empty list, not null, when the user has no brokerageAccount claims.
            var brokerageAccounts = claimsPrincipal.Claims
                .Where(c => c.Type == "brokerageAccount")
                .Select(c => c.Value)
                .ToList();

            return brokerageAccounts;
        }

        // a unify getter to handle get ip address logic
        public static string GetIpAddress(this ClaimsPrincipal claimsPrincipal)
        {
            var ipAddress = claimsPrincipal.Claims
                .FirstOrDefault(c => c.Type == "IpAddress")?.Value;

            // With no IpAddress claim the result is "localhost", not null.
            return ipAddress ?? "localhost";
        }
    }
}
