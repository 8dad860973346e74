/*
 * Reports a strategy with two counts, SubscriptionCount and ActivatedCount, which are set
 * independently with no check between them.
 */
using System.ComponentModel.DataAnnotations;

namespace PelneNo.Models.DTO
{
    public sealed record GetStrategySubscriptionStatisticDto
    {
        [Required]
        public GetStrategyDto Strategy { get; set; }

        [Required]
        public int SubscriptionCount { get; set; }

        [Required]
        public int ActivatedCount { get; set; }
    }
}
