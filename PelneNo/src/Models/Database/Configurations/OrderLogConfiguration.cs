/*
 * Maps the OrderLog entity onto the "orderLog" table for Entity Framework Core, giving each
 * property a camelCase column name, a maximum length where it has one, and a NOT NULL rule. It
 * also adds a unique index over two columns. The link from each log to its TradingCondition is not
 * set here; TradingConditionConfiguration declares it from the other side, with cascade delete.
 */
using PelneNo.Models.PO;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace PelneNo.Models.Database.Configurations;

internal sealed class OrderLogConfiguration : IEntityTypeConfiguration<OrderLog>
{
    public void Configure(EntityTypeBuilder<OrderLog> builder)
    {
        // Id is the primary key, so each row is found and tracked by it alone.
        builder
            .ToTable("orderLog")
            .HasKey(o => o.Id);

        // Values are generated on insert, so a newly added OrderLog should leave Id at its default
        // rather than set it.
        builder
            .Property(o => o.Id)
            .HasColumnName("id")
            .ValueGeneratedOnAdd();

        // The pair (OrderSerialNumber, OrderDatetime) must be unique. Saving a second log with the
        // same serial number and the same datetime is rejected by the database, and SaveChanges
        // throws.
        builder
            .HasIndex(o => new { o.OrderSerialNumber, o.OrderDatetime })
            .IsUnique();

        // This is the foreign key to TradingCondition. Being required, a log cannot be saved
        // without a parent condition, and deleting that condition removes the log through the
        // cascade set in TradingConditionConfiguration.
        builder
            .Property(o => o.TradingConditionId)
            .HasColumnName("tradingConditionId")
            .IsRequired();

        builder
            .Property(o => o.StrategyId)
            .HasColumnName("strategyId")
            .IsRequired();

        builder
            .Property(o => o.OrderSource)
            .HasColumnName("orderSource")
            .HasMaxLength(20)
            .IsRequired();

        builder
            .Property(o => o.OrderNumber)
            .HasColumnName("orderNumber")
            .HasMaxLength(50)
            .IsRequired();

        builder
            .Property(o => o.OrderSerialNumber)
            .HasColumnName("orderSerialNumber")
            .HasMaxLength(50)
            .IsRequired();

        builder
            .Property(o => o.BrokerageAccount)
            .HasColumnName("brokerageAccount")
            .HasMaxLength(40)
            .IsRequired();

        builder
            .Property(o => o.Symbol)
            .HasColumnName("symbol")
            .HasMaxLength(20)
            .IsRequired();

        builder
            .Property(o => o.SymbolChineseName)
            .HasColumnName("symbolChineseName")
            .HasMaxLength(30)
            .IsRequired();

        builder
            .Property(o => o.BuySell)
            .HasColumnName("buySell")
            .HasMaxLength(5)
            .IsRequired();

        builder
            .Property(o => o.OrderPrice)
            .HasColumnName("orderPrice")
            .HasMaxLength(15)
            .IsRequired();

        builder
            .Property(o => o.OrderQty)
            .HasColumnName("orderQty")
            .IsRequired();

        builder
            .Property(o => o.TimeInForce)
            .HasColumnName("timeInForce")
            .HasMaxLength(10)
            .IsRequired();

        builder
            .Property(o => o.PositionType)
            .HasColumnName("positionType")
            .HasMaxLength(10)
            .IsRequired();

        builder
            .Property(o => o.OrderType)
            .HasColumnName("orderType")
            .HasMaxLength(10)
            .IsRequired();

        // OrderDatetime is part of the unique index above, so changing how it is stored or
        // formatted changes which rows count as duplicates.
        builder
            .Property(o => o.OrderDatetime)
            .HasColumnName("orderDatetime")
            .HasMaxLength(40)
            .IsRequired();

        builder
            .Property(o => o.RecordDatetime)
            .HasColumnName("recordDatetime")
            .IsRequired();

        builder
            .Property(o => o.ContractMonth)
            .HasColumnName("contractMonth")
            .HasMaxLength(10)
            .IsRequired();

        // OrderStatus and Status allow up to 1000 characters, much more than the short coded
        // fields above.
        builder
            .Property(o => o.OrderStatus)
            .HasColumnName("orderStatus")
            .HasMaxLength(1000)
            .IsRequired();

        builder
            .Property(o => o.Status)
            .HasColumnName("status")
            .HasMaxLength(1000)
            .IsRequired();

        // ErrorCode and ErrorMessage are NOT NULL even though not every order has an error.
        // Inserting a row with either one null fails at the database.
        builder
            .Property(o => o.ErrorCode)
            .HasColumnName("errorCode")
            .HasMaxLength(20)
            .IsRequired();

        builder
            .Property(o => o.ErrorMessage)
            .HasColumnName("errorMessage")
            .HasMaxLength(1000)
            .IsRequired();
    }
}
