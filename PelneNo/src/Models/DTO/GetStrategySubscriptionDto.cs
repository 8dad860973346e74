/*
 * Records a client's subscription to a strategy, identified by IDNumber and StrategyId, over the
 * period from StartedAt to ExpiredAt.
 */
using System.ComponentModel.DataAnnotations;

namespace PelneNo.Models.DTO
{
    public sealed record GetStrategySubscriptionDto
    {
        [Required]
        public string IDNumber { get; set; }

        [Required]
        public int StrategyId { get; set; }

        [Required]
        public string ClientName { get; set; }

        [Required]
        public DateTime StartedAt { get; set; }

        [Required]
        public DateTime ExpiredAt { get; set; }
    }
}
