/*
 * Counts recent order logs per brokerage account for one strategy, reading untracked rows from the
 * order-placement database.
 */
using PelneNo.Helpers;
using PelneNo.Models.Database;
using PelneNo.Models.PO;
using Microsoft.EntityFrameworkCore;

namespace PelneNo.Repositories
{
    public sealed class OrderLogRepository : BaseRepository<OrderLog>
    {
        public OrderLogRepository(OrderPlacementDbContext dbContext) : base(dbContext) { }

        /// <summary>
        /// 以策略ID查詢近24小時內，每個客戶的委託紀錄筆數
        /// </summary>
        /// <param name="strategyId">策略ID</param>
        /// <returns>Key:客戶帳號 / Value:委託紀錄筆數</returns>
        public async Task<Dictionary<string, int>> GetClientDailyOrderCountByStrategyId(int strategyId)
        {
            // A rolling window: an order 23 hours old is counted and one 25 hours old is not,
            // which matches the 24-hour wording of the order-limit notification.
            var startDate = DateTimeWrapper.Now.AddDays(-1);
            var list = await Reads().AsNoTracking()
                                    .Where(o => o.StrategyId == strategyId
                                            && o.RecordDatetime >= startDate)
                                    .GroupBy(o => o.BrokerageAccount)
                                    .ToDictionaryAsync(g => g.Key, g => g.Count());
            return list;
        }
    }
}
