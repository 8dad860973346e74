/*
 * Describes one instrument by its symbol root and display name, plus the symbol roots it can
 * trade.
 */
using PelneNo.Models.POJO;

namespace PelneNo.Models.DTO;

public sealed record GetInstrumentDto
{
    /// <summary>
    /// 商品名稱
    /// </summary>
    public string SymbolRoot { get; set; } = null!;

    public string DisplayName { get; set; } = null!;

    public List<string> TradableSymbolRoots { get; set; } = new();
}
