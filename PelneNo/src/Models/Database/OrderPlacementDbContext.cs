/*
 * Exposes the order-placement tables and builds their mappings from the IEntityTypeConfiguration
 * classes found in this context's own assembly.
 */
using PelneNo.Models.Database.Configurations;
using PelneNo.Models.PO;
using Microsoft.EntityFrameworkCore;

namespace PelneNo.Models.Database
{
    public class OrderPlacementDbContext : DbContext
    {
        protected OrderPlacementDbContext()
        {
        }

        public OrderPlacementDbContext(DbContextOptions<OrderPlacementDbContext> options) : base(options)
        {
        }

        // Tables
        public DbSet<Client> Client { get; set; }
        public DbSet<TradingCondition> TradingCondition { get; set; }
        public DbSet<OrderLog> OrderLog { get; set; }
        public DbSet<Instrument> Instrument { get; set; }
        public DbSet<TradingSignal> TradingSignal { get; set; }
        public DbSet<AppSetting> AppSetting { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // The base call runs first. Then every configuration class in the assembly containing
            // this context is applied, including ones for types with no DbSet here, such as
            // ExecutionLog.
            base.OnModelCreating(modelBuilder);

            // Configure entities from their IEntityTypeConfiguration<T> classes
            modelBuilder.ApplyConfigurationsFromAssembly(typeof(OrderPlacementDbContext).Assembly);
        }
    }

}
