/*
 * Immutable record pairing a StrategyId with its ActivatedCount; equality compares both values.
 */
namespace PelneNo.Models.POJO;

public sealed record ActivatedConditionCount(
    int StrategyId,
    int ActivatedCount
);
