/*
 * Generic EF Core repository over one DbContext, either the order-placement or the e-commerce
 * context. Add, update and delete only change what the context tracks, while single-row, count,
 * existence and raw-SQL queries read directly. Writes reach the database only when that same
 * context saves changes, so repositories sharing a context commit together.
 */
using PelneNo.Models.Database;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;

namespace PelneNo.Repositories
{
    public class BaseRepository<TEntity> where TEntity : class
    {
        /// <summary>
        /// Typed as the base DbContext so that either constructor's context can back the same
        /// methods.
        /// </summary>
        protected readonly DbContext _dbContext;

        public BaseRepository(OrderPlacementDbContext orderPlacementDbContext)
        {
            _dbContext = orderPlacementDbContext;
        }

        public BaseRepository(ECommerceDbContext eCommerceDbContext)
        {
            _dbContext = eCommerceDbContext;
        }

        /// <summary>
        /// 新增 Entity 資料
        /// </summary>
        /// <param name="entity">單一資料</param>
        public void Add(TEntity entity)
        {
            // Only starts tracking the entity as Added; nothing is inserted until the context
            // saves.
            _dbContext.Set<TEntity>().Add(entity);
        }

        /// <summary>
        /// 刪除 Entity 資料
        /// </summary>
        /// <param name="entity">單一資料</param>
        public void Delete(TEntity entity)
        {
            // Setting the state attaches a detached entity, so the row is deleted on save without
            // loading it first.
            _dbContext.Entry(entity).State = EntityState.Deleted;
        }

        /// <summary>
        /// 讀取單一 Entity 資料
        /// </summary>
        /// <param name="predicate">搜尋條件</param>
        public async Task<TEntity?> Read(Expression<Func<TEntity, bool>> predicate)
        {
            var queryable = _dbContext.Set<TEntity>()
                                      .Where(predicate);

            // The result is tracked and is null when nothing matches; with several matches, no
            // ordering decides which one is returned.
            var result = await queryable.FirstOrDefaultAsync();
            return result;
        }

        public async Task<int> CountAsync(Expression<Func<TEntity, bool>> expression, CancellationToken cancellationToken = default)
        {
            var result = await _dbContext.Set<TEntity>().CountAsync(expression, cancellationToken);
            return result;
        }

        /// <summary>
        /// 讀取多筆Entity資料
        /// </summary>
        public IQueryable<TEntity> Reads()
        {
            return _dbContext.Set<TEntity>().AsQueryable();
        }

        /// <summary>
        /// 更新 Entity 資料
        /// </summary>
        /// <param name="entity">單一資料</param>
        public void Update(TEntity entity)
        {
            _dbContext.Set<TEntity>().Update(entity);
        }

        /// <summary>
        /// 取得Entity Queryable
        /// </summary>
        public IQueryable<TEntity> GetQueryable()
        {
            return _dbContext.Set<TEntity>();
        }

        public Task<bool> AnyAsync(Expression<Func<TEntity, bool>> predicate)
        {
            return _dbContext.Set<TEntity>()
                             .AsNoTracking()
                             .AnyAsync(predicate);
        }

        public async Task<List<TResult>> ListAsync<TResult>(string rawSql, Microsoft.Data.SqlClient.SqlParameter[] parameters, CancellationToken cancellationToken = default)
        {
            // Runs at once; result columns map to TResult by name.
            var result = await _dbContext.Database.SqlQueryRaw<TResult>(rawSql, parameters)
                                                  .ToListAsync(cancellationToken);
            return result;
        }
    }
}
