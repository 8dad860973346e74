using System.ComponentModel.DataAnnotations;
using PelneNo.Helpers;

namespace PelneNo.Models.PO;

/// <summary>
/// 交易信號
/// </summary>
public sealed record TradingSignal
{
    /// <summary>
    /// Primary key
    /// </summary>
    [Required]
    public long Id { get; set; }
    /// <summary>
    /// 策略編號
    /// </summary>
    [Required]
    public int StrategyId { get; set; }
    /// <summary>
    /// 商品代號
    /// </summary>
    [Required]
    public string Symbol { get; set; }
    /// <summary>
    /// 交易基準價格
    /// </summary>
    [Required]
    public decimal Price { get; set; }
    /// <summary>
    /// 信號時間
    /// </summary>
    [Required]
    public DateTime Datetime { get; set; }
    /// <summary>
    /// 收到信號時間
    /// </summary>
    public DateTime ReceiveDatetime { get; set; } = DateTimeWrapper.Now;
    /// <summary>
    /// 交易數量
    /// </summary>
    [Required]
    public int Qty { get; set; }
    /// <summary>
    /// Buy(Long) or Sell(Short) [Buy|Sell|Long|Short]
    /// </summary>
    [Required]
    public string Bs { get; set; }
    /// <summary>
    /// 交易類型 [One-Cancels-the-Other|Stop-Loss|Stop-Profit]
    /// </summary>
    [Required]
    public string PositionType { get; set; }
}
