/*
 * Holds one symbol root and its tradable roots, which default empty.
 */
namespace PelneNo.Models.DTO
{
    public sealed record CreateInstrumentDto
    {
        public string SymbolRoot { get; set; }

        public List<string> TradableSymbolRoots { get; set; } = [];
    }
}
