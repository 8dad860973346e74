/*
 * Repository for TradingSignal rows in the order-placement database; it declares no members beyond
 * BaseRepository's.
 */
using PelneNo.Models.Database;
using PelneNo.Models.PO;

namespace PelneNo.Repositories
{
    public sealed class TradingSignalRepository(OrderPlacementDbContext dbContext)
        : BaseRepository<TradingSignal>(dbContext)
    {
    }
}
