using System;
using PelneNo.Models.Database;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace PelneNo.Migrations
{
    [DbContext(typeof(OrderPlacementDbContext))]
    [Migration("20250506044320_ExecutionLog")]
    partial class ExecutionLog
    {
        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // Identifiers on SQL Server are limited to 128 characters, so generated key and index
            // names longer than that are shortened.
            modelBuilder
                .HasAnnotation("ProductVersion", "8.0.11")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // Long keys marked ValueGeneratedOnAdd below become IDENTITY columns, so the database
            // assigns id on insert.
            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

            modelBuilder.Entity("PelneNo.Models.PO.AppSetting", b =>
                {
                    // The setting key is the primary key, so each key holds at most one value.
                    b.Property<string>("Key")
                        .HasMaxLength(100)
                        .HasColumnType("nvarchar(100)")
                        .HasColumnName("settingKey");

                    b.Property<string>("Value")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("nvarchar(200)")
                        .HasColumnName("settingValue");

                    b.HasKey("Key");

                    b.ToTable("appSetting", (string)null);
                });

            modelBuilder.Entity("PelneNo.Models.PO.Client", b =>
                {
                    // The ID number is the client's key and is also the foreign key from
                    // tradingCondition. Both are capped at 10 characters and must stay the same
                    // length.
                    b.Property<string>("IDNumber")
                        .HasMaxLength(10)
                        .HasColumnType("nvarchar(10)")
                        .HasColumnName("idNumber");

                    // The token may be null, so a client can exist without one.
                    b.Property<string>("LineNotifyToken")
                        .HasMaxLength(200)
                        .HasColumnType("nvarchar(200)")
                        .HasColumnName("lineNotifyToken");

                    b.HasKey("IDNumber");

                    b.ToTable("client", (string)null);
                });

            modelBuilder.Entity("PelneNo.Models.PO.ConditionNotificationRecord", b =>
                {
                    // ConditionNotificationRecord maps to the conditionExpiryNotification table,
                    // whose name differs from the entity name.
                    b.Property<long>("ConditionId")
                        .HasColumnType("bigint")
                        .HasColumnName("conditionId");

                    b.Property<string>("Message")
                        .HasMaxLength(200)
                        .HasColumnType("nvarchar(200)")
                        .HasColumnName("message");

                    b.Property<DateTime>("Datetime")
                        .HasColumnType("datetime2")
                        .HasColumnName("datetime");

                    // The key is the condition plus the message text, so a condition can hold each
                    // distinct message only once. A repeated message for the same condition is
                    // rejected rather than stored again.
                    b.HasKey("ConditionId", "Message");

                    b.ToTable("conditionExpiryNotification", (string)null);
                });

            // The ExecutionLog entity must match the table created in Up. Any change here needs a
            // new migration, or the model and the database drift apart.
            modelBuilder.Entity("PelneNo.Models.PO.ExecutionLog", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasColumnName("id");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    // Prices are stored as text of up to 15 characters, so they cannot be compared
                    // or summed numerically in SQL without conversion.
                    b.Property<string>("AvgDealtPrice")
                        .IsRequired()
                        .HasMaxLength(15)
                        .HasColumnType("nvarchar(15)")
                        .HasColumnName("avgDealtPrice");

                    b.Property<string>("BrokerageAccount")
                        .IsRequired()
                        .HasMaxLength(40)
                        .HasColumnType("nvarchar(40)")
                        .HasColumnName("brokerageAccount");

                    b.Property<string>("BuySell")
                        .IsRequired()
                        .HasMaxLength(5)
                        .HasColumnType("nvarchar(5)")
                        .HasColumnName("buySell");

                    b.Property<string>("ContractMonth")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("nvarchar(10)")
                        .HasColumnName("contractMonth");

                    b.Property<int>("DealtQty")
                        .HasColumnType("int")
                        .HasColumnName("dealtQty");

                    b.Property<string>("ErrorCode")
                        .IsRequired()
                        .HasMaxLength(20)
                        .HasColumnType("nvarchar(20)")
                        .HasColumnName("errorCode");

                    b.Property<string>("ErrorMessage")
                        .IsRequired()
                        .HasMaxLength(1000)
                        .HasColumnType("nvarchar(1000)")
                        .HasColumnName("errorMessage");

                    // The execution time is kept as the text received, up to 40 characters, while
                    // recordDatetime is a real datetime2. Only the latter sorts or filters
                    // reliably as a date.
                    b.Property<string>("ExecutionDatetime")
                        .IsRequired()
                        .HasMaxLength(40)
                        .HasColumnType("nvarchar(40)")
                        .HasColumnName("executionDatetime");

                    b.Property<int>("KillQty")
                        .HasColumnType("int")
                        .HasColumnName("killQty");

                    b.Property<string>("OrderNumber")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)")
                        .HasColumnName("orderNumber");

                    b.Property<string>("OrderPrice")
                        .IsRequired()
                        .HasMaxLength(15)
                        .HasColumnType("nvarchar(15)")
                        .HasColumnName("orderPrice");

                    b.Property<int>("OrderQty")
                        .HasColumnType("int")
                        .HasColumnName("orderQty");

                    b.Property<string>("OrderSerialNumber")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)")
                        .HasColumnName("orderSerialNumber");

                    b.Property<string>("OrderSource")
                        .IsRequired()
                        .HasMaxLength(20)
                        .HasColumnType("nvarchar(20)")
                        .HasColumnName("orderSource");

                    b.Property<string>("OrderType")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("nvarchar(10)")
                        .HasColumnName("orderType");

                    b.Property<string>("PositionType")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("nvarchar(10)")
                        .HasColumnName("positionType");

                    b.Property<DateTime>("RecordDatetime")
                        .HasColumnType("datetime2")
                        .HasColumnName("recordDatetime");

                    b.Property<string>("Status")
                        .IsRequired()
                        .HasMaxLength(1000)
                        .HasColumnType("nvarchar(1000)")
                        .HasColumnName("status");

                    b.Property<int>("StrategyId")
                        .HasColumnType("int")
                        .HasColumnName("strategyId");

                    b.Property<string>("Symbol")
                        .IsRequired()
                        .HasMaxLength(20)
                        .HasColumnType("nvarchar(20)")
                        .HasColumnName("symbol");

                    b.Property<string>("SymbolChineseName")
                        .IsRequired()
                        .HasMaxLength(30)
                        .HasColumnType("nvarchar(30)")
                        .HasColumnName("symbolChineseName");

                    b.Property<string>("TimeInForce")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("nvarchar(10)")
                        .HasColumnName("timeInForce");

                    // TradeDate is text and is part of the unique index, so the same date written
                    // in two formats counts as two distinct rows.
                    b.Property<string>("TradeDate")
                        .IsRequired()
                        .HasMaxLength(20)
                        .HasColumnType("nvarchar(20)")
                        .HasColumnName("tradeDate");

                    // This is the required foreign key to tradingCondition. A row cannot be saved
                    // unless a condition with that id exists.
                    b.Property<long>("TradingConditionId")
                        .HasColumnType("bigint")
                        .HasColumnName("tradingConditionId");

                    b.Property<int>("UnDealtQty")
                        .HasColumnType("int")
                        .HasColumnName("unDealtQty");

                    b.HasKey("Id");

                    b.HasIndex("TradingConditionId");

                    // The same uniqueness rule as the migration's index applies, keeping one
                    // execution row per serial number, order number and trade date.
                    b.HasIndex("OrderSerialNumber", "OrderNumber", "TradeDate")
                        .IsUnique();

                    b.ToTable("executionLog", (string)null);
                });

            modelBuilder.Entity("PelneNo.Models.PO.Instrument", b =>
                {
                    b.Property<string>("SymbolRoot")
                        .HasMaxLength(30)
                        .HasColumnType("nvarchar(30)")
                        .HasColumnName("symbolRoot");

                    // This column is nvarchar(max) with no length cap and holds the tradable roots
                    // for this symbol root as a single string.
                    b.Property<string>("TradableSymbolRoots")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)")
                        .HasColumnName("tradableSymbolRoots");

                    b.HasKey("SymbolRoot");

                    b.ToTable("instrument", (string)null);
                });

            // OrderLog shares most of its columns with ExecutionLog but records the order side.
            // Its uniqueness rests on the serial number and order time instead.
            modelBuilder.Entity("PelneNo.Models.PO.OrderLog", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasColumnName("id");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    b.Property<string>("BrokerageAccount")
                        .IsRequired()
                        .HasMaxLength(40)
                        .HasColumnType("nvarchar(40)")
                        .HasColumnName("brokerageAccount");

                    b.Property<string>("BuySell")
                        .IsRequired()
                        .HasMaxLength(5)
                        .HasColumnType("nvarchar(5)")
                        .HasColumnName("buySell");

                    b.Property<string>("ContractMonth")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("nvarchar(10)")
                        .HasColumnName("contractMonth");

                    b.Property<string>("ErrorCode")
                        .IsRequired()
                        .HasMaxLength(20)
                        .HasColumnType("nvarchar(20)")
                        .HasColumnName("errorCode");

                    b.Property<string>("ErrorMessage")
                        .IsRequired()
                        .HasMaxLength(1000)
                        .HasColumnType("nvarchar(1000)")
                        .HasColumnName("errorMessage");

                    b.Property<string>("OrderDatetime")
                        .IsRequired()
                        .HasMaxLength(40)
                        .HasColumnType("nvarchar(40)")
                        .HasColumnName("orderDatetime");

                    b.Property<string>("OrderNumber")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)")
                        .HasColumnName("orderNumber");

                    b.Property<string>("OrderPrice")
                        .IsRequired()
                        .HasMaxLength(15)
                        .HasColumnType("nvarchar(15)")
                        .HasColumnName("orderPrice");

                    b.Property<int>("OrderQty")
                        .HasColumnType("int")
                        .HasColumnName("orderQty");

                    b.Property<string>("OrderSerialNumber")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)")
                        .HasColumnName("orderSerialNumber");

                    b.Property<string>("OrderSource")
                        .IsRequired()
                        .HasMaxLength(20)
                        .HasColumnType("nvarchar(20)")
                        .HasColumnName("orderSource");

                    b.Property<string>("OrderStatus")
                        .IsRequired()
                        .HasMaxLength(1000)
                        .HasColumnType("nvarchar(1000)")
                        .HasColumnName("orderStatus");

                    b.Property<string>("OrderType")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("nvarchar(10)")
                        .HasColumnName("orderType");

                    b.Property<string>("PositionType")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("nvarchar(10)")
                        .HasColumnName("positionType");

                    b.Property<DateTime>("RecordDatetime")
                        .HasColumnType("datetime2")
                        .HasColumnName("recordDatetime");

                    b.Property<string>("Status")
                        .IsRequired()
                        .HasMaxLength(1000)
                        .HasColumnType("nvarchar(1000)")
                        .HasColumnName("status");

                    b.Property<int>("StrategyId")
                        .HasColumnType("int")
                        .HasColumnName("strategyId");

                    b.Property<string>("Symbol")
                        .IsRequired()
                        .HasMaxLength(20)
                        .HasColumnType("nvarchar(20)")
                        .HasColumnName("symbol");

                    b.Property<string>("SymbolChineseName")
                        .IsRequired()
                        .HasMaxLength(30)
                        .HasColumnType("nvarchar(30)")
                        .HasColumnName("symbolChineseName");

                    b.Property<string>("TimeInForce")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("nvarchar(10)")
                        .HasColumnName("timeInForce");

                    b.Property<long>("TradingConditionId")
                        .HasColumnType("bigint")
                        .HasColumnName("tradingConditionId");

                    b.HasKey("Id");

                    b.HasIndex("TradingConditionId");

                    // An order log row is unique on the serial number and orderDatetime text, so
                    // two logs with the same serial number and an identical timestamp string
                    // collide.
                    b.HasIndex("OrderSerialNumber", "OrderDatetime")
                        .IsUnique();

                    b.ToTable("orderLog", (string)null);
                });

            modelBuilder.Entity("PelneNo.Models.PO.TradingCondition", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasColumnName("id");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    b.Property<string>("AccountNumber")
                        .IsRequired()
                        .HasMaxLength(30)
                        .HasColumnType("nvarchar(30)")
                        .HasColumnName("accountNumber");

                    b.Property<DateTime>("ActivateDatetime")
                        .HasColumnType("datetime2")
                        .HasColumnName("activateDatetime");

                    b.Property<string>("BranchCode")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("nvarchar(10)")
                        .HasColumnName("branchCode");

                    // The contract month is capped at 8 characters here, while the log tables
                    // allow 10, so a value copied from a log may not fit back into a condition.
                    b.Property<string>("ContractMonth")
                        .IsRequired()
                        .HasMaxLength(8)
                        .HasColumnType("nvarchar(8)")
                        .HasColumnName("contractMonth");

                    // This is the only nullable date on the condition. Null leaves it without a
                    // deactivation time.
                    b.Property<DateTime?>("DeactivateDatetime")
                        .HasColumnType("datetime2")
                        .HasColumnName("deactivateDatetime");

                    b.Property<string>("IDNumber")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("nvarchar(10)")
                        .HasColumnName("idNumber");

                    b.Property<string>("IpAddress")
                        .IsRequired()
                        .HasMaxLength(15)
                        .HasColumnType("nvarchar(15)")
                        .HasColumnName("ipAddress");

                    // This integer is stored per condition. The shown code does not show how it is
                    // applied to signal quantities.
                    b.Property<int>("OrderMultiplier")
                        .HasColumnType("int")
                        .HasColumnName("orderMultiplier");

                    b.Property<int>("StrategyId")
                        .HasColumnType("int")
                        .HasColumnName("strategyId");

                    b.Property<string>("SymbolRoot")
                        .IsRequired()
                        .HasMaxLength(20)
                        .HasColumnType("nvarchar(20)")
                        .HasColumnName("symbolRoot");

                    b.Property<bool>("Valid")
                        .HasColumnType("bit")
                        .HasColumnName("valid");

                    b.HasKey("Id");

                    // This index serves the foreign key to client and lookups of all conditions
                    // for one ID number.
                    b.HasIndex("IDNumber");

                    b.ToTable("tradingCondition", (string)null);
                });

            modelBuilder.Entity("PelneNo.Models.PO.TradingSignal", b =>
                {
                    // The signal id has no ValueGeneratedOnAdd, so the caller must supply it, and
                    // a repeated id fails on insert.
                    b.Property<long>("Id")
                        .HasColumnType("bigint")
                        .HasColumnName("id");

                    b.Property<string>("Bs")
                        .IsRequired()
                        .HasMaxLength(1)
                        .HasColumnType("nvarchar(1)")
                        .HasColumnName("bs");

                    b.Property<DateTime>("Datetime")
                        .HasColumnType("datetime2")
                        .HasColumnName("datetime");

                    b.Property<string>("PositionType")
                        .IsRequired()
                        .HasMaxLength(5)
                        .HasColumnType("nvarchar(5)")
                        .HasColumnName("positionType");

                    // decimal(10, 3) allows up to 7 integer digits and 3 decimals. For example,
                    // 1234567.891 fits, but 12345678.0 overflows.
                    b.Property<decimal>("Price")
                        .HasColumnType("decimal(10, 3)")
                        .HasColumnName("price");

                    b.Property<int>("Qty")
                        .HasColumnType("int")
                        .HasColumnName("qty");

                    b.Property<DateTime>("ReceiveDatetime")
                        .HasColumnType("datetime2")
                        .HasColumnName("receiveDatetime");

                    b.Property<int>("StrategyId")
                        .HasColumnType("int")
                        .HasColumnName("strategyId");

                    b.Property<string>("Symbol")
                        .IsRequired()
                        .HasMaxLength(20)
                        .HasColumnType("nvarchar(20)")
                        .HasColumnName("symbol");

                    b.HasKey("Id");

                    b.ToTable("tradingSignal", (string)null);
                });

            modelBuilder.Entity("PelneNo.Models.PO.ConditionNotificationRecord", b =>
                {
                    // Notifications cascade with their condition, so deleting a condition also
                    // removes its expiry notification records.
                    b.HasOne("PelneNo.Models.PO.TradingCondition", "TradingCondition")
                        .WithMany("ConditionExpiryNotifications")
                        .HasForeignKey("ConditionId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("TradingCondition");
                });

            modelBuilder.Entity("PelneNo.Models.PO.ExecutionLog", b =>
                {
                    b.HasOne("PelneNo.Models.PO.TradingCondition", "TradingCondition")
                        .WithMany("ExecutionLogs")
                        .HasForeignKey("TradingConditionId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("TradingCondition");
                });

            modelBuilder.Entity("PelneNo.Models.PO.OrderLog", b =>
                {
                    b.HasOne("PelneNo.Models.PO.TradingCondition", "TradingCondition")
                        .WithMany("OrderLogs")
                        .HasForeignKey("TradingConditionId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("TradingCondition");
                });

            modelBuilder.Entity("PelneNo.Models.PO.TradingCondition", b =>
                {
                    // Deleting a client cascades to its trading conditions, and from there to
                    // their order logs, execution logs and notifications, which removes the
                    // client's whole history.
                    b.HasOne("PelneNo.Models.PO.Client", "Client")
                        .WithMany("TradingConditions")
                        .HasForeignKey("IDNumber")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Client");
                });

            modelBuilder.Entity("PelneNo.Models.PO.Client", b =>
                {
                    b.Navigation("TradingConditions");
                });

            // These inverse navigations let a loaded TradingCondition expose its notifications,
            // execution logs and order logs as collections.
            modelBuilder.Entity("PelneNo.Models.PO.TradingCondition", b =>
                {
                    b.Navigation("ConditionExpiryNotifications");

                    b.Navigation("ExecutionLogs");

                    b.Navigation("OrderLogs");
                });
#pragma warning restore 612, 618
        }
    }
}
