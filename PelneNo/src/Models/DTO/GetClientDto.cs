/*
 * Groups a client's ID number, notification token and brokerage accounts.
 */
namespace PelneNo.Models.DTO
{
    public sealed class GetClientDto
    {
        public string IDNumber { get; set; }
        public string LineNotifyToken { get; set; }
        public List<string> BrokerageAccounts { get; set; }
    }
}
