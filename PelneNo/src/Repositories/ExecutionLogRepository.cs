/*
 * Gives ExecutionLog entities the shared generic data access on the order-placement context.
 */
using PelneNo.Models.Database;
using PelneNo.Models.PO;

namespace PelneNo.Repositories
{
    public sealed class ExecutionLogRepository : BaseRepository<ExecutionLog>
    {
        public ExecutionLogRepository(OrderPlacementDbContext dbContext) : base(dbContext) { }
    }
}
