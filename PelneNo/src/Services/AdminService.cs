/*
 * Builds admin views of strategy subscriptions from repository data reached through the unit of
 * work. The statistics list joins per-strategy counts of valid subscriptions with counts of
 * activated trading conditions. It keeps only strategies that the strategy center service returns.
 * The details list pairs each subscription of one strategy with its matching trading condition,
 * and both are mapped to DTOs.
 */
using PelneNo.Models.DTO;
using PelneNo.UoW;
using MapsterMapper;
using Microsoft.EntityFrameworkCore.Metadata.Conventions;

namespace PelneNo.Services
{
    public sealed class AdminService(StrategyCenterService _strategyCenterService, UnitOfWork _unitOfWork, IMapper _mapper)
    {
        public async Task<List<GetStrategySubscriptionStatisticDto>> ListSubscriptionStatisticsAsync()
        {
            var validSubscriptionCounts = await _unitOfWork.StrategySubscriptionRepository.GetValidSubscriptionCountAsync();
            var activatedConditionCounts = await _unitOfWork.TradingConditionRepository.ListActivatedConditionCount();
            var results = new List<GetStrategySubscriptionStatisticDto>();
            foreach (var subscription in validSubscriptionCounts)
            {
                // A strategy for which the lookup returns null is left out, so the result can hold
                // fewer entries than there are subscription counts.
                if (await _strategyCenterService.GetStrategyWithPositionAsync(subscription.StrategyId, true)
                    is var strategy and not null)
                {
                    results.Add(new GetStrategySubscriptionStatisticDto()
                    {
                        Strategy = strategy.Strategy,
                        SubscriptionCount = subscription.ValidCount,
                        ActivatedCount = activatedConditionCounts.Find(c => c.StrategyId == subscription.StrategyId)?.ActivatedCount ?? 0
                    });
                }
            }

            return results;
        }

        public async Task<List<GetStrategySubscriptionDetailDto>> ListSubscriptionDetailsAsync(int strategyId)
        {
            var subscriptions = await _unitOfWork.StrategySubscriptionRepository.GetSubscriptionsAsync(strategyId);
            var tradingConditions = await _unitOfWork.TradingConditionRepository.ListTradingConditionsByStrategyIdAsync(strategyId, false, false);
            var results = new List<GetStrategySubscriptionDetailDto>();
            foreach (var subscription in subscriptions)
            {
                // Subscriptions and conditions are matched by IDNumber, and only the first
                // matching condition is used.
                var tradingCondition = tradingConditions.FirstOrDefault(t => t.IDNumber == subscription.IDNumber);
                results.Add(new GetStrategySubscriptionDetailDto()
                {
                    Subscription = _mapper.Map<GetStrategySubscriptionDto>(subscription),
                    TradingCondition = tradingCondition is null ? null : _mapper.Map<GetTradingConditionDto>(tradingCondition),
                });
            }
            return results;
        }
    }
}
