/*
 * Request body for an SSO trust check, carrying the caller's ID number, client IP and trust
 * sequence.
 */
using System.ComponentModel.DataAnnotations;

namespace PelneNo.Models.Query
{
    public sealed record SsoTrustCheckBody
    {
        [Required]
        public string IDNumber { get; set; }
        [Required]
        public string ClientIp { get; set; }
        /// <summary>
        /// The only optional field; when it is omitted, it defaults to "U".
        /// </summary>
        public string Origin { get; set; } = "U";

        /// <summary>
        /// 要求提出單位
        /// </summary>
        [Required]
        public string OriginServer { get; set; }
        [Required]
        public string TrustSequence { get; set; }
    }
}
