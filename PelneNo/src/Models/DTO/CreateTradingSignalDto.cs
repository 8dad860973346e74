/*
 * Carries one trading signal's strategy, symbol, price, quantity, side and position change. Every
 * field except the receive time must be supplied.
 */
using System.ComponentModel.DataAnnotations;
using PelneNo.Helpers;

namespace PelneNo.Models.DTO
{
    public record CreateTradingSignalDto
    {
        [Required]
        public required long Id { get; set; }
        [Required]
        public required int StrategyId { get; set; }
        [Required]
        public required string Symbol { get; set; }
        [Required]
        public required decimal Price { get; set; }
        [Required]
        public required DateTime Datetime { get; set; }
        /// <summary>
        /// Set from DateTimeWrapper.Now when the object is created unless a caller assigns it, and
        /// kept separate from Datetime.
        /// </summary>
        public DateTime ReceiveDatetime { get; set; } = DateTimeWrapper.Now;
        [Required]
        public required int Qty { get; set; }
        [Required]
        public required string Bs { get; set; } // Buy or Sell
        [Required]
        public required string PositionType { get; set; }
        [Required]
        public required int PreviousPosition { get; set; }
        [Required]
        public required int CurrentPosition { get; set; }
    }
}
