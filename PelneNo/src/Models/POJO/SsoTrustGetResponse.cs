/*
 * Holds a trust sequence, origin server and origin; each is required at construction and by
 * validation.
 */
using System.ComponentModel.DataAnnotations;

namespace PelneNo.Models.POJO
{
    public sealed record SsoTrustGetResponse
    {
        [Required]
        public required string TrustSequence { get; set; }

        [Required]
        public required string OriginServer { get; set; }

        [Required]
        public required string Origin { get; set; }
    }
}
