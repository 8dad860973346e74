/*
 * Request body for an SSO login; validation rejects it when any of the three fields is missing or
 * empty.
 */
using System.ComponentModel.DataAnnotations;

namespace PelneNo.Models.Query
{
    public sealed record SsoLoginBody
    {
        [Required]
        public string Account { get; set; }
        [Required]
        public string Password { get; set; }
        [Required]
        public string ClientIp { get; set; }
    }
}
