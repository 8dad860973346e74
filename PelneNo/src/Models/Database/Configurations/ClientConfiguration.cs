/*
 * Maps Client to the client table, keyed by its ID number, and links each client to its trading
 * conditions.
 */
using PelneNo.Models.PO;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace PelneNo.Models.Database.Configurations
{
    internal sealed class ClientConfiguration : IEntityTypeConfiguration<Client>
    {
        public void Configure(EntityTypeBuilder<Client> builder)
        {
            builder.ToTable("client")
                .HasKey(c => c.IDNumber);

            builder.Property(c => c.IDNumber)
                .HasColumnName("idNumber")
                .HasMaxLength(10)
                .IsRequired();

            // The token column is nullable, so a client can be saved without one.
            builder.Property(c => c.LineNotifyToken)
                .HasColumnName("lineNotifyToken")
                .HasMaxLength(200)
                .IsRequired(false);

            // Restrict makes deleting a client fail while it still has trading conditions, so
            // those conditions must be removed first.
            builder.HasMany(c => c.TradingConditions)
                .WithOne(t => t.Client)
                .HasForeignKey(t => t.IDNumber)
                .OnDelete(DeleteBehavior.Restrict);
        }
    }

}
