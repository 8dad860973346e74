/*
 * Maps ExecutionLog to the executionLog table, one row per recorded order, tied to a trading
 * condition and strategy. Every column except the generated id is marked required. Most text
 * columns also carry a length cap, so each value must be set and fit its column before saving.
 */
using PelneNo.Models.PO;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace PelneNo.Models.Database.Configurations
{
    internal sealed class ExecutionLogConfiguration : IEntityTypeConfiguration<ExecutionLog>
    {

        /// <summary>
        /// Id is filled by the database on insert, so callers leave it unset. The unique index on
        /// serial number, order number and trade date keeps the same order from being logged twice
        /// for one trade date, and inserting such a duplicate fails at the database.
        /// </summary>
        public void Configure(EntityTypeBuilder<ExecutionLog> builder)
        {
            // Table
            builder.ToTable("executionLog")
                .HasKey(o => o.Id); // Serves as Primary Key

            // Key
            builder.Property(o => o.Id)
                .HasColumnName("id")
                .ValueGeneratedOnAdd();

            // Composite unique index for a unique record
            builder.HasIndex(o => new { o.OrderSerialNumber, o.OrderNumber, o.TradeDate })
                .IsUnique();
            
            // Trading Condition
            builder.Property(o => o.TradingConditionId)
                .HasColumnName("tradingConditionId")
                .IsRequired();
            // TradingConditionId and StrategyId are plain required columns. This class sets up no
            // relationship or foreign key for them.
            builder.Property(o => o.StrategyId)
                .HasColumnName("strategyId")
                .IsRequired();

            // Order source
            builder.Property(o => o.OrderSource)
                .HasColumnName("orderSource")
                .HasMaxLength(20)
                .IsRequired();

            // Order identification
            builder.Property(o => o.OrderNumber)
                .HasColumnName("orderNumber")
                .HasMaxLength(50)
                .IsRequired();

            // OrderSerialNumber is part of the unique index, together with OrderNumber and
            // TradeDate.
            builder.Property(o => o.OrderSerialNumber)
                .HasColumnName("orderSerialNumber")
                .HasMaxLength(50)
                .IsRequired();

            builder.Property(o => o.BrokerageAccount)
                .HasColumnName("brokerageAccount")
                .HasMaxLength(40)
                .IsRequired();

            // Symbol & Contract
            builder.Property(o => o.Symbol)
                .HasColumnName("symbol")
                .HasMaxLength(20)
                .IsRequired();

            builder.Property(o => o.SymbolChineseName)
                .HasColumnName("symbolChineseName")
                .HasMaxLength(30)
                .IsRequired();

            // Order Details
            builder.Property(o => o.BuySell)
                .HasColumnName("buySell")
                .HasMaxLength(5)
                .IsRequired();

            builder.Property(o => o.OrderPrice)
                .HasColumnName("orderPrice")
                .HasMaxLength(15)
                .IsRequired();

            // OrderQty, UnDealtQty, DealtQty and KillQty are separate columns. Nothing here ties
            // them together, so any balance between them is kept by the code that fills the
            // record.
            builder.Property(o => o.OrderQty)
                .HasColumnName("orderQty")
                .IsRequired();

            builder.Property(o => o.AvgDealtPrice)
                .HasColumnName("avgDealtPrice")
                .HasMaxLength(15)
                .IsRequired();

            builder.Property(o => o.UnDealtQty)
                .HasColumnName("unDealtQty")
                .IsRequired();

            builder.Property(o => o.DealtQty)
                .HasColumnName("dealtQty")
                .IsRequired();

            builder.Property(o => o.KillQty)
                .HasColumnName("killQty")
                .IsRequired();

            builder.Property(o => o.TimeInForce)
                .HasColumnName("timeInForce")
                .HasMaxLength(10)
                .IsRequired();

            builder.Property(o => o.PositionType)
                .HasColumnName("positionType")
                .HasMaxLength(10)
                .IsRequired();

            builder.Property(o => o.OrderType)
                .HasColumnName("orderType")
                .HasMaxLength(10)
                .IsRequired();

            // Timestamps
            builder.Property(o => o.TradeDate)
                .HasColumnName("tradeDate")
                .HasMaxLength(20)
                .IsRequired();

            // TradeDate is part of the unique index. It must be written in the same form every
            // time, or two rows for the same day will not match as duplicates.
            builder.Property(o => o.ExecutionDatetime)
                .HasColumnName("executionDatetime")
                .HasMaxLength(40)
                .IsRequired();

            builder.Property(o => o.RecordDatetime)
                .HasColumnName("recordDatetime")
                .IsRequired();

            // Processing & Status
            builder.Property(o => o.ContractMonth)
                .HasColumnName("contractMonth")
                .HasMaxLength(10)
                .IsRequired();

            // Status and ErrorMessage allow up to 1000 characters, the widest columns here.
            // ErrorCode is required as well, so even a row with no error needs a value in all
            // three.
            builder.Property(o => o.Status) 
                .HasColumnName("status")
                .HasMaxLength(1000)
                .IsRequired();

            builder.Property(o => o.ErrorCode)
                .HasColumnName("errorCode")
                .HasMaxLength(20)
                .IsRequired();

            builder.Property(o => o.ErrorMessage)
                .HasColumnName("errorMessage")
                .HasMaxLength(1000)
                .IsRequired();
        }
    }
}
