/*
 * Carries one strategy's trading signal: symbol, price, quantity, Bs and position type, plus when
 * it occurred and when it was received.
 */
using System.ComponentModel.DataAnnotations;

namespace PelneNo.Models.DTO;

public sealed record GetTradingSignalDto
{
    [Required]
    public int StrategyId { get; set; }
    /// <summary>
    /// Only the numeric strategy id is required; names are optional.
    /// </summary>
    public string? StrategyName { get; set; }
    public string? StrategyDisplayName { get; set; }
    [Required]
    public required string Symbol { get; set; }
    [Required]
    public decimal Price { get; set; }
    [Required]
    public DateTime Datetime { get; set; }
    [Required]
    public DateTime ReceiveDatetime { get; set; }
    [Required]
    public int Qty { get; set; }
    [Required]
    public required string Bs { get; set; }
    [Required]
    public required string PositionType { get; set; }
}
