namespace PelneNo.Models.PO;

/// <summary>
/// 交易商品
/// </summary>
public sealed class Instrument
{
    /// <summary>
    /// Symbol root identifier
    /// </summary>
    public string SymbolRoot { get; set; }

    /// <summary>
    /// Array of symbol roots representing tradable instruments
    /// </summary>
    public List<string> TradableSymbolRoots { get; set; } = [];
}
