/*
 * Reads active subscriptions for one fixed platform from the e-commerce database. An active
 * subscription is one whose current Taiwan time falls between StartedAt and ExpiredAt inclusive.
 * The three list overloads filter in the database, then deduplicate in memory. A raw SQL query
 * counts active rows per strategy, and a boolean check answers for one client and strategy.
 */
using PelneNo.Helpers;
using PelneNo.Models.Database;
using PelneNo.Models.PO;
using PelneNo.Models.POJO;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;

namespace PelneNo.Repositories
{
    public sealed class StrategySubscriptionRepository(ECommerceDbContext dbContext)
        : BaseRepository<StrategySubscription>(dbContext)
    {
        /// <summary>
        /// Every query in this class matches Platform against this exact string, so rows for any
        /// other platform are never returned or counted.
        /// </summary>
        private const string PLATFORM = "策略致勝通";

        public async Task<List<StrategySubscription>> GetSubscriptionsAsync()
        {
            try
            {
                var subscriptions = await Reads()
                    .AsNoTracking()
                    .Where(s => s.StartedAt <= Helpers.DateTimeWrapper.TaiwanNow &&
                        s.ExpiredAt >= Helpers.DateTimeWrapper.TaiwanNow &&
                        s.Platform == StrategySubscriptionRepository.PLATFORM)
                    .OrderByDescending(s => s.ExpiredAt)
                    .ToListAsync();

                // The int.TryParse filter and the grouping run in memory after ToListAsync.
                // Because rows arrive sorted by ExpiredAt descending, First keeps the
                // latest-expiring row of each group. For example, two rows for strategy "12" and
                // the same IDNumber, expiring in March and June, reduce to the June row.
                var distinctSubscriptions = subscriptions
                    .Where(s => int.TryParse(s.InternalStrategyId, out _))
                    .GroupBy(s => new { s.InternalStrategyId, s.IDNumber })
                    .Select(g => g.First())
                    .ToList();

                return distinctSubscriptions;
            }
            catch
            {
                // The error reaches the caller; an empty list would read as no subscriptions.
                throw;
            }
        }

        /// <summary>
        /// This overload returns one client's active subscriptions, one row per numeric strategy
        /// id, keeping the latest-expiring row for each.
        /// </summary>
        public async Task<List<StrategySubscription>> GetSubscriptionsAsync(string idNumber)
        {
            try
            {
                var subscriptions = await Reads()
                    .AsNoTracking()
                    .Where(s => s.IDNumber == idNumber &&
                        s.StartedAt <= Helpers.DateTimeWrapper.TaiwanNow &&
                        s.ExpiredAt >= Helpers.DateTimeWrapper.TaiwanNow &&
                        s.Platform == StrategySubscriptionRepository.PLATFORM)
                    .OrderByDescending(s => s.ExpiredAt)
                    .ToListAsync();

                var distinctSubscriptions = subscriptions
                    .Where(s => int.TryParse(s.InternalStrategyId, out _))
                    .GroupBy(s => s.InternalStrategyId)
                    .Select(g => g.First())
                    .ToList();

                return distinctSubscriptions;
            }
            catch
            {
                // The error reaches the caller; an empty list would read as no subscriptions.
                throw;
            }
        }

        /// <summary>
        /// The id is matched as text via ToString, so a stored "012" does not match 12. The result
        /// has one row per client, keeping the latest-expiring row.
        /// </summary>
        public async Task<List<StrategySubscription>> GetSubscriptionsAsync(int strategyId)
        {
            try
            {
                var subscriptions = await Reads()
                    .AsNoTracking()
                    .Where(s => s.InternalStrategyId == strategyId.ToString() &&
                        s.StartedAt <= Helpers.DateTimeWrapper.TaiwanNow &&
                        s.ExpiredAt >= Helpers.DateTimeWrapper.TaiwanNow &&
                        s.Platform == StrategySubscriptionRepository.PLATFORM)
                    .OrderByDescending(s => s.ExpiredAt)
                    .ToListAsync();

                var distinctSubscriptions = subscriptions
                    .Where(s => int.TryParse(s.InternalStrategyId, out _))
                    .GroupBy(s => s.IDNumber)
                    .Select(g => g.First())
                    .ToList();

                return distinctSubscriptions;
            }
            catch
            {
                // The error reaches the caller; an empty list would read as no subscriptions.
                throw;
            }
        }

        /// <summary>
        /// COUNT(*) counts raw rows in the view, so a client with two overlapping active orders for
        /// one strategy counts twice, unlike the deduplicated lists above.
        /// </summary>
        public async Task<List<ValidSubscriptionCount>> GetValidSubscriptionCountAsync()
        {
            try
            {
                // The window bounds here are strict and use the database clock, GETDATE(), not
                // TaiwanNow. Rows whose strategyId does not cast to INT are excluded before
                // grouping.
                string sql = @"
                SELECT 
                    TRY_CAST(strategyId AS INT) AS strategyId, 
                    COUNT(*) AS validCount
                FROM 
                    [dbo].[viw_order]
                WHERE 
                    TRY_CAST(strategyId AS INT) IS NOT NULL
                    AND edt > GETDATE() AND sdt < GETDATE()
                    AND platform = @Platform
                GROUP BY 
                    strategyId;
                ";

                // The parameter is typed NVarChar so the non-ASCII platform name is sent as
                // Unicode text.
                var parameters = new[] {
                    new SqlParameter("@Platform", System.Data.SqlDbType.NVarChar) { Value = StrategySubscriptionRepository.PLATFORM },
                };

                var validSubscriptionCounts = await ListAsync<ValidSubscriptionCount>(sql, parameters);

                return validSubscriptionCounts;
            }
            catch
            {
                // The error reaches the caller; an empty list would read as no subscriptions.
                throw;
            }
        }

        /// <summary>
        /// This is true when at least one row matches the same active-window and platform
        /// conditions for this client and strategy. It reads the data directly, without the
        /// numeric-id filter or deduplication.
        /// </summary>
        public async Task<bool> CheckSubscriptionIsValid(string idNumber, int strategyId)
        {
            bool isValid = await AnyAsync(s => s.IDNumber == idNumber &&
                s.StartedAt <= Helpers.DateTimeWrapper.TaiwanNow &&
                s.ExpiredAt >= Helpers.DateTimeWrapper.TaiwanNow &&
                s.InternalStrategyId == strategyId.ToString() &&
                s.Platform == StrategySubscriptionRepository.PLATFORM);

            return isValid;
        }
    }
}
