/*
 * Queries trading conditions in the order-placement database. Most methods reduce history to one
 * condition per client or per strategy by keeping the row with the latest ActivateDatetime. The
 * client listing filters by an activation date range, sorts, and caps the result at 100 rows. A
 * raw SQL query counts valid conditions per strategy.
 */
using PelneNo.Helpers;
using PelneNo.Models.Database;
using PelneNo.Models.PO;
using PelneNo.Models.POJO;
using PelneNo.Models.Query;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;

namespace PelneNo.Repositories
{
    public sealed class TradingConditionRepository(OrderPlacementDbContext dbContext)
        : BaseRepository<TradingCondition>(dbContext)
    {
        /// <summary>
        /// Matches Valid exactly, so passing false returns only invalid conditions, not all of
        /// them.
        /// </summary>
        public async Task<List<TradingCondition>> ListTradingConditionsAsync(bool valid)
        {
            var query = Reads();
            query = query.Where(cond => cond.Valid == valid);

            var result = await query.ToListAsync();
            return result;
        }

        public async Task<List<TradingCondition>> ListTradingConditionsWithClientAsync(bool valid)
        {
            var query = Reads();
            query = query.Where(cond => cond.Valid == valid).Include(cond => cond.Client);

            var result = await query.ToListAsync();
            return result;
        }

        /// <summary>
        /// onlyValid is applied before grouping. A client's newest valid condition is therefore
        /// returned even when a newer invalid one exists.
        /// </summary>
        public async Task<List<TradingCondition>> ListTradingConditionsByStrategyIdAsync(int strategyId, bool onlyValid = false, bool randomize = false)
        {
            var query = Reads();
            query = query.Where(cond => cond.StrategyId == strategyId);

            if (onlyValid)
            {
                query = query.Where(cond => cond.Valid == true);
            }

            var conditions = await query
                .AsNoTracking()
                .GroupBy(cond => cond.IDNumber)
                .Select(g => g
                    .OrderByDescending(cond => cond.ActivateDatetime)
                    .First())
                .ToListAsync();

            // The shuffle happens in memory after the query. It sorts by a fresh random key per
            // row, so the order differs on each call.
            if (randomize)
            {
                var r = new Random();
                conditions = conditions.OrderBy(_ => r.Next()).ToList();
            }

            return conditions;
        }

        /// <summary>
        /// Returns one condition per strategy for this client, the latest by ActivateDatetime,
        /// whether valid or not.
        /// </summary>
        public async Task<List<TradingCondition>> ListLastTradingConditionsByIdNumberAsync(string idNumber)
        {
            var query = Reads();

            var conditions = await query
                .Where(cond => cond.IDNumber == idNumber)
                .GroupBy(cond => cond.StrategyId)
                .Select(g => g
                    .OrderByDescending(cond => cond.ActivateDatetime)
                    .First())
                .ToListAsync();

            return conditions;
        }

        public async Task<List<TradingCondition>> ListTradingConditionsByClientAsync(ListTradingConditionsQuery query)
        {

            var result = Reads();


            result = result.Where(cond => cond.IDNumber == query.IdNumber);

            if (query.OnlyValid)
            {
                result = result.Where(cond => cond.Valid == true);
            }

            // Both bounds are inclusive, and the helpers turn the optional query dates into
            // concrete bounds.
            var datetimeGte = DateTimeWrapper.HandleDatetimeGte(query.DatetimeGte);
            var datetimeLte = DateTimeWrapper.HandleDatetimeLte(query.DatetimeLte);

            result = result.Where(cond => cond.ActivateDatetime >= datetimeGte && cond.ActivateDatetime <= datetimeLte);


            // Any SortOrder other than "desc", compared ignoring case, sorts ascending.
            if (query.SortOrder.Equals("desc", StringComparison.OrdinalIgnoreCase))
            {
                result = result.OrderByDescending(o => o.ActivateDatetime);
            }
            else
            {
                result = result.OrderBy(o => o.ActivateDatetime);
            }

            // The cap applies after sorting. Ascending order returns the 100 oldest matches in
            // range; descending returns the 100 newest.
            var tradingConditions = await result.Take(100).ToListAsync();
            return tradingConditions;
        }

        public async Task<List<ActivatedConditionCount>> ListActivatedConditionCount()
        {

            // Counts conditions with valid = 1 per strategy, ordered by strategyId. Strategies
            // without valid conditions are absent from the result rather than reported as zero.
            string sql = @"
                SELECT 
                    strategyId, 
                    COUNT(*) AS activatedCount
                FROM 
                    [dbo].[tradingCondition]
                WHERE 
                    valid = 1
                GROUP BY 
                    strategyId
                ORDER BY 
                    strategyId;
                ";


            // The SQL has no placeholders, so an empty parameter array is passed.
            var parameters = Array.Empty<SqlParameter>();

            var results = await ListAsync<ActivatedConditionCount>(sql, parameters);
            return results;
        }
    }

}
