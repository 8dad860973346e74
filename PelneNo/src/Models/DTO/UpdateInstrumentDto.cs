/*
 * Request body carrying an optional list of tradable symbol roots.
 */
namespace PelneNo.Models.DTO;

public sealed class UpdateInstrumentDto
{
    public List<string>? TradableSymbolRoots { get; set; }
}
