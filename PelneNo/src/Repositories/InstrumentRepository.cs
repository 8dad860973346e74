/*
 * Gives Instrument entities the shared generic data access on the order-placement context.
 */
using PelneNo.Models.Database;
using PelneNo.Models.PO;

namespace PelneNo.Repositories
{
    public sealed class InstrumentRepository : BaseRepository<Instrument>
    {
        public InstrumentRepository(OrderPlacementDbContext dbContext) : base(dbContext)
        {
        }
    }
}
