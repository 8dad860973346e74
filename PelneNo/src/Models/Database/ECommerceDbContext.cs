/*
 * Reads strategy subscriptions from the viw_order view as keyless rows. View columns are mapped
 * onto StrategySubscription, and the start and end times are converted to UTC.
 */
using PelneNo.Models.PO;
using Microsoft.EntityFrameworkCore;

namespace PelneNo.Models.Database
{
    public class ECommerceDbContext : DbContext
    {
        /// <summary>
        /// The protected constructor lets a derived class create the context without passing
        /// options.
        /// </summary>
        protected ECommerceDbContext()
        {
        }

        public ECommerceDbContext(DbContextOptions<ECommerceDbContext> options) : base(options)
        {
        }
        public DbSet<StrategySubscription> StrategySubscription { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            // Without a key, EF Core does not track these rows, so they can be queried but not
            // updated through this context.
            modelBuilder.Entity<StrategySubscription>().HasNoKey().ToView("viw_order");

            modelBuilder.Entity<StrategySubscription>()
                .Property(s => s.IDNumber)
                .HasColumnName("memberIdno")
                .IsRequired();

            modelBuilder.Entity<StrategySubscription>()
                .Property(s => s.InternalStrategyId)
                .HasColumnName("strategyId")
                .IsRequired();

            modelBuilder.Entity<StrategySubscription>()
                .Property(s => s.ClientName)
                .HasColumnName("memberName")
                .IsRequired();

            modelBuilder.Entity<StrategySubscription>()
                .Property(s => s.Platform)
                .HasColumnName("platform")
                .IsRequired();

            // On read, eight hours are subtracted and the kind is set to UTC, so a stored 16:00
            // comes back as 08:00 UTC; on write the value passes through unchanged.
            modelBuilder.Entity<StrategySubscription>()
                .Property(s => s.StartedAt)
                .HasColumnName("sdt")
                .HasConversion(v => v, v => DateTime.SpecifyKind(v.AddHours(-8), DateTimeKind.Utc)) // SQL server time is UTC+8
                .IsRequired();

            modelBuilder.Entity<StrategySubscription>()
                .Property(s => s.ExpiredAt)
                .HasColumnName("edt")
                .HasConversion(v => v, v => DateTime.SpecifyKind(v.AddHours(-8), DateTimeKind.Utc)) // SQL server time is UTC+8
                .IsRequired();
        }
    }

}
