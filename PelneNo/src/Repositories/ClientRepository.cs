/*
 * Looks up clients of the order-placement database by their ID numbers and returns untracked
 * results.
 */
using PelneNo.Models.Database;
using PelneNo.Models.PO;
using Microsoft.EntityFrameworkCore;

namespace PelneNo.Repositories
{
    public sealed class ClientRepository : BaseRepository<Client>
    {
        public ClientRepository(OrderPlacementDbContext dbContext) : base(dbContext) { }

        public async Task<List<Client>> ListByIdNumbers(IEnumerable<string> idNumbers)
        {
            // Contains becomes an SQL IN list; an empty input gives an empty list.
            var clients = await Reads().AsNoTracking()
                                       .Where(c => idNumbers.Contains(c.IDNumber))
                                       .ToListAsync();
            return clients;
        }
    }
}
