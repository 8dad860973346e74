/*
 * Pairs a strategy subscription with an optional trading condition that defaults to null.
 */
using System.ComponentModel.DataAnnotations;

namespace PelneNo.Models.DTO
{
    public sealed record GetStrategySubscriptionDetailDto
    {
        [Required]
        public GetStrategySubscriptionDto Subscription { get; set; }

        public GetTradingConditionDto? TradingCondition { get; set; } = null;
    }
}
