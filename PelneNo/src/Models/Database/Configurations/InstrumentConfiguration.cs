/*
 * Maps Instrument to the instrument table, keyed by its symbol root, and stores the list of
 * tradable symbol roots in a single comma-joined text column.
 */
using PelneNo.Models.PO;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace PelneNo.Models.Database.Configurations
{
    internal sealed class InstrumentConfiguration : IEntityTypeConfiguration<Instrument>
    {
        public void Configure(EntityTypeBuilder<Instrument> builder)
        {
            builder.ToTable("instrument")
                .HasKey(i => i.SymbolRoot);

            builder.Property(i => i.SymbolRoot)
                .HasColumnName("symbolRoot")
                .HasMaxLength(30)
                .IsRequired();

            // On write the list is joined, so ["A","B"] becomes "A,B"; on read it is split with
            // empty entries dropped, so an empty list comes back empty. The comparer checks
            // elements in order, so edits inside the list are detected, and it snapshots a copy.
            builder.Property(i => i.TradableSymbolRoots)
                .HasColumnName("tradableSymbolRoots")
                .HasConversion(
                    v => string.Join(",", v),
                    v => v.Split(",", StringSplitOptions.RemoveEmptyEntries).ToList()
                )
                .Metadata.SetValueComparer(
                    new Microsoft.EntityFrameworkCore.ChangeTracking.ValueComparer<List<string>>(
                        (obj, otherObj) => obj.SequenceEqual(otherObj),
                        obj => obj.GetHashCode(),
                        obj => obj.ToList()
                    )
                );
        }
    }

}
