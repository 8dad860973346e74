/*
 * Turns the ID number, account list and client IP into claims and signs them with the configured
 * HMAC key. Program validates tokens against the same key, issuer and audience.
 */
using System.Security.Claims;
using System.Text;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using PelneNo.Models.POJO;
using PelneNo.Models.Xml.Response;

namespace PelneNo.Helpers;

/// <summary>
/// Issues a client's token after the middle platform vouched for the sign-in. The claims are the
/// ones ClaimPrincipalExtensions reads.
/// </summary>
public class JwtProvider(IConfiguration configuration)
{
    private static readonly TimeSpan Lifetime = TimeSpan.FromDays(1);

    public JwtToken GenerateToken(string idNumber, List<SsoFuturesAccountXmlResponse> accounts, string clientIp)
    {
        List<Claim> claims = [new(ClaimTypes.Name, idNumber), new("IpAddress", clientIp), new(ClaimTypes.Role, "Client")];
        // Adds one brokerageAccount claim per account in the form branch-account, so branch B01
        // with account 123 gives B01-123. An empty list yields no account claims.
        claims.AddRange(accounts.Select(account => new Claim("brokerageAccount", $"{account.BranchCode}-{account.AccountNumber}")));

        // The key is the UTF-8 bytes of Jwt:Key; a missing setting makes GetBytes throw on null.
        var key = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(configuration["Jwt:Key"]!));
        var token = new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
        {
            Subject = new ClaimsIdentity(claims),
            Issuer = configuration["Jwt:Issuer"],
            Audience = configuration["Jwt:Audience"],
            Expires = DateTime.UtcNow.Add(Lifetime),
            SigningCredentials = new SigningCredentials(key, SecurityAlgorithms.HmacSha256),
        });

        return new JwtToken(token);
    }
}
