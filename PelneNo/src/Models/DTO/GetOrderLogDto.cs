/*
 * Flattens one order log entry into a single record: the trading condition and strategy it came
 * from, the brokerage order details, and its final status with any error message.
 */
namespace PelneNo.Models.DTO;

public sealed record GetOrderLogDto
{
    // 交易條件相關
    public long TradingConditionId { get; set; }
    public int StrategyId { get; set; }
    public string StrategyName { get; set; } = null!;
    public string StrategyDisplayName { get; set; } = null!;

    // 交易明細
    public string OrderSerialNumber { get; set; } = null!;
    public string BrokerageAccount { get; set; } = null!;
    public string Symbol { get; set; } = null!;
    public string SymbolChineseName { get; set; } = null!;
    public string BuySell { get; set; } = null!;
    /// <summary>
    /// The price is held as text rather than a number, so callers must parse it before computing
    /// with it.
    /// </summary>
    public string OrderPrice { get; set; } = null!;
    public int OrderQty { get; set; }
    public string PositionType { get; set; } = null!;
    public string OrderType { get; set; } = null!;
    public string ContractMonth { get; set; } = null!;
    public string OrderDatetime { get; set; } = null!;
    /// <summary>
    /// Only this timestamp is a DateTime, while OrderDatetime stays a string.
    /// </summary>
    public DateTime RecordDatetime { get; set; }
    public string Status { get; set; } = null!;

    public string ErrorMessage { get; set; } = null!;
}
