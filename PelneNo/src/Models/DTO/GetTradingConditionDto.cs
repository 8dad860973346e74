/*
 * Describes an account's trading setup under a strategy: who activated it, from which branch,
 * account and IP address, when it was active, and which symbol root and contract month it trades
 * with what order multiplier.
 */
using System.ComponentModel.DataAnnotations;

namespace PelneNo.Models.DTO
{
    public sealed class GetTradingConditionDto
    {
        public long Id { get; set; }

        [Required]
        public int StrategyId { get; set; }

        [Required]
        public string StrategyName { get; set; }

        [Required]
        public string StrategyDisplayName { get; set; }

        [Required]
        public string IDNumber { get; set; }

        [Required]
        public string BranchCode { get; set; }

        [Required]
        public string AccountNumber { get; set; }

        [Required]
        public string IpAddress { get; set; }

        [Required]
        public DateTime ActivateDatetime { get; set; }

        /// <summary>
        /// Nullable and not required, so a condition may carry no deactivation time.
        /// </summary>
        public DateTime? DeactivateDatetime { get; set; }

        [Required]
        public bool Valid { get; set; }

        [Required]
        public string SymbolRoot { get; set; }

        [Required]
        public string ContractMonth { get; set; }

        [Required]
        public int OrderMultiplier { get; set; }
    }
}
