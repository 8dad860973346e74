/*
 * Maps TradingCondition onto the "tradingCondition" table, setting column names, lengths and which
 * fields are required. It also declares two one-to-many relationships, to OrderLog and to
 * ExecutionLog. Each child references its condition through TradingConditionId, and deleting a
 * condition cascades to its children.
 */
using PelneNo.Models.PO;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace PelneNo.Models.Database.Configurations;

internal sealed class TradingConditionConfiguration : IEntityTypeConfiguration<TradingCondition>
{
    public void Configure(EntityTypeBuilder<TradingCondition> builder)
    {
        builder
            .ToTable("tradingCondition")
            .HasKey(c => c.Id);

        builder
            .Property(c => c.Id)
            .HasColumnName("id")
            .ValueGeneratedOnAdd();

        builder
            .Property(c => c.StrategyId)
            .HasColumnName("strategyId")
            .IsRequired();

        builder
            .Property(c => c.AccountNumber)
            .HasColumnName("accountNumber")
            .HasMaxLength(30)
            .IsRequired();

        builder
            .Property(c => c.BranchCode)
            .HasColumnName("branchCode")
            .HasMaxLength(10)
            .IsRequired();

        // A limit of 45 characters fits the longest text form of an IPv6 address, so either IPv4
        // or IPv6 text fits.
        builder
            .Property(c => c.IpAddress)
            .HasColumnName("ipAddress")
            .HasMaxLength(45)
            .IsRequired();

        builder
            .Property(c => c.IDNumber)
            .HasColumnName("idNumber")
            .HasMaxLength(10)
            .IsRequired();

        builder
            .Property(c => c.ActivateDatetime)
            .HasColumnName("activateDatetime")
            .IsRequired();

        // DeactivateDatetime is the only property here that is optional, so a condition can be
        // saved without it.
        builder
            .Property(c => c.DeactivateDatetime)
            .HasColumnName("deactivateDatetime")
            .IsRequired(false);

        builder
            .Property(c => c.Valid)
            .HasColumnName("valid")
            .IsRequired();

        builder
            .Property(c => c.SymbolRoot)
            .HasColumnName("symbolRoot")
            .HasMaxLength(20)
            .IsRequired();

        // This allows 8 characters, while OrderLog.ContractMonth allows 10.
        builder
            .Property(c => c.ContractMonth)
            .HasColumnName("contractMonth")
            .HasMaxLength(8)
            .IsRequired();

        builder
            .Property(c => c.OrderMultiplier)
            .HasColumnName("orderMultiplier")
            .IsRequired();

        // OrderLog.TradingConditionId is the foreign key. With Cascade, deleting a
        // TradingCondition also deletes all of its OrderLogs.
        builder
            .HasMany(c => c.OrderLogs)
            .WithOne(o => o.TradingCondition)
            .HasForeignKey(o => o.TradingConditionId)
            .OnDelete(DeleteBehavior.Cascade);

        // ExecutionLogs follow the same rule, so removing a condition removes its execution
        // records as well as its order logs.
        builder
            .HasMany(c => c.ExecutionLogs)
            .WithOne(o => o.TradingCondition)
            .HasForeignKey(o => o.TradingConditionId)
            .OnDelete(DeleteBehavior.Cascade);
    }
}
