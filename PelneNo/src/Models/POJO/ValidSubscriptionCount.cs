/*
 * Pairs a strategy id with its count of valid subscriptions.
 */
namespace PelneNo.Models.POJO
{
    public sealed record ValidSubscriptionCount(
        int StrategyId,
        int ValidCount
    );
}
