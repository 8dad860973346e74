/*
 * Binds the shared generic data access to AppSetting entities on the order-placement context.
 */
using PelneNo.Models.Database;
using PelneNo.Models.PO;

namespace PelneNo.Repositories
{
    public sealed class AppSettingRepository : BaseRepository<AppSetting>
    {
        public AppSettingRepository(OrderPlacementDbContext dbContext) : base(dbContext) { }
    }
}
