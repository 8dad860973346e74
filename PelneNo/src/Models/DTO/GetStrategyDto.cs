/*
 * Carries a strategy's identity, display names, currency and symbol roots. Every value assigned to
 * SymbolRoot passes through SymbolHelper before it is stored.
 */
using PelneNo.Helpers;
using System.ComponentModel.DataAnnotations;

namespace PelneNo.Models.DTO
{
    public sealed record GetStrategyDto
    {
        [Required]
        public int Id { get; set; }

        [Required]
        public string Name { get; set; }

        [Required]
        public string DisplayName { get; set; }

        [Required]
        public string SymbolRoot
        {
            get => _symbolRoot;
            // The stored value is the converted one, so reading SymbolRoot back can differ from
            // what was assigned.
            set => _symbolRoot = SymbolHelper.ConvertToExchangeSymbolRoot(value);
        }

        [Required]
        public string Currency { get; set; }

        [Required]
        public List<string> TradingSymbolRoots { get; set; } = [];

        public string SymbolRootDisplayName { get; set; }

        private string _symbolRoot { get; set; }
    }
}
