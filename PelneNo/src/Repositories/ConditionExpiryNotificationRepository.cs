/*
 * Stores and queries ConditionNotificationRecord rows, which ENotifyService uses to keep expiry
 * notifications from repeating.
 */
using PelneNo.Models.Database;
using PelneNo.Models.PO;

namespace PelneNo.Repositories
{
    public sealed class ConditionExpiryNotificationRepository : BaseRepository<ConditionNotificationRecord>
    {
        public ConditionExpiryNotificationRepository(OrderPlacementDbContext dbContext) : base(dbContext) { }
    }
}
