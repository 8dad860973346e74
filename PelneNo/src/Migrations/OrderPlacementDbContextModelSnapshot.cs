/*
 * Describes the Entity Framework Core model for the order-placement database, as the existing
 * migrations leave it, so that EF Core can compare it with the current model when a new migration
 * is added. BuildModel first declares each entity by its type name, with its columns, key, indexes
 * and table. Later blocks add the foreign keys and then the collection navigations on the
 * principal side. Client sits at the top of a cascade chain: trading conditions hang off its
 * IDNumber, and each trading condition owns its order logs, execution logs and expiry-notification
 * records. AppSetting, Instrument and TradingSignal have no relationships.
 */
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
    partial class OrderPlacementDbContextModelSnapshot : ModelSnapshot
    {
        /// <summary>
        /// Entities are referenced by their full type-name strings rather than CLR types, so
        /// renaming or moving a model class makes the next model comparison treat it as a different
        /// entity.
        /// </summary>
        protected override void BuildModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder
                .HasAnnotation("ProductVersion", "8.0.11")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // Sets identity as the default value-generation strategy for the model, with seed 1
            // and increment 1. The first inserted row gets id 1, the next gets 2, and so on.
            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder, 1L, 1);

            // A plain key/value settings table. The string key is the primary key, so two settings
            // cannot share a key.
            modelBuilder.Entity("PelneNo.Models.PO.AppSetting", b =>
                {
                    // Being the primary key, Key is non-nullable even without IsRequired. SQL
                    // Server rejects a value longer than 100 characters on insert or update.
                    b.Property<string>("Key")
                        .HasMaxLength(100)
                        .HasColumnType("nvarchar(100)")
                        .HasColumnName("settingKey");

                    // IsRequired maps to a NOT NULL column. An empty string is still accepted,
                    // because only null is excluded.
                    b.Property<string>("Value")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("nvarchar(200)")
                        .HasColumnName("settingValue");

                    // A string key has no value generation, so the caller must supply the key
                    // before saving.
                    b.HasKey("Key");

                    // Passing a null schema leaves the table in the connection's default schema.
                    // The same applies to every ToTable call below.
                    b.ToTable("appSetting", (string)null);
                });

            // Client is keyed by IDNumber. That same value is the foreign key TradingCondition
            // uses, which ties each trading condition to one client.
            modelBuilder.Entity("PelneNo.Models.PO.Client", b =>
                {
                    b.Property<string>("IDNumber")
                        .HasMaxLength(10)
                        .HasColumnType("nvarchar(10)")
                        .HasColumnName("idNumber");

                    // The only optional column here: it has no IsRequired, so a client may be
                    // stored with a null token.
                    b.Property<string>("LineNotifyToken")
                        .HasMaxLength(200)
                        .HasColumnType("nvarchar(200)")
                        .HasColumnName("lineNotifyToken");

                    b.HasKey("IDNumber");

                    b.ToTable("client", (string)null);
                });

            // Entries here belong to a trading condition through ConditionId. The relationship
            // itself is configured further down.
            modelBuilder.Entity("PelneNo.Models.PO.ConditionNotificationRecord", b =>
                {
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

                    // The composite key means one condition can hold many different messages.
                    // Saving the same message twice for the same condition violates the key; for
                    // example, (5, "expired") cannot be inserted a second time.
                    b.HasKey("ConditionId", "Message");

                    // The table name differs from the entity name, so raw SQL has to use this
                    // table name rather than the class name.
                    b.ToTable("conditionExpiryNotification", (string)null);
                });

            // One row per execution report, linked to the trading condition that produced the
            // order.
            modelBuilder.Entity("PelneNo.Models.PO.ExecutionLog", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasColumnName("id");

                    // Makes Id a SQL Server identity column starting at 1 and stepping by 1. The
                    // database assigns the value on insert, and EF reads it back into the entity.
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

                    // Prices are kept as text up to 15 characters rather than as a numeric type.
                    // Any arithmetic on them requires parsing first.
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

                    // The dealt, kill, order and undealt quantities are non-nullable ints. A row
                    // missing any of them is stored as 0, not as null.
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

                    // The execution time is stored as text of up to 40 characters. It is not a
                    // datetime, so ordering by this column is string ordering.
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

                    // RecordDatetime is the one real datetime2 column in this entity, with no
                    // default set here. The application supplies its value.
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

                    b.Property<string>("TradeDate")
                        .IsRequired()
                        .HasMaxLength(20)
                        .HasColumnType("nvarchar(20)")
                        .HasColumnName("tradeDate");

                    // This is the required foreign key to TradingCondition.Id, as configured
                    // below. Inserting a row whose condition does not exist fails with a
                    // foreign-key error.
                    b.Property<long>("TradingConditionId")
                        .HasColumnType("bigint")
                        .HasColumnName("tradingConditionId");

                    b.Property<int>("UnDealtQty")
                        .HasColumnType("int")
                        .HasColumnName("unDealtQty");

                    b.HasKey("Id");

                    // A non-unique index that speeds up fetching all executions of one trading
                    // condition.
                    b.HasIndex("TradingConditionId");

                    // Uniqueness covers the combination of all three columns. The same serial and
                    // order number may appear again under a different TradeDate, but a repeat
                    // within one trade date fails on insert.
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

                    // This column has no HasMaxLength, so it maps to nvarchar(max) with no length
                    // limit.
                    b.Property<string>("TradableSymbolRoots")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)")
                        .HasColumnName("tradableSymbolRoots");

                    // SymbolRoot is the primary key, so each root appears once.
                    // TradingCondition.SymbolRoot has no foreign key to this table.
                    b.HasKey("SymbolRoot");

                    b.ToTable("instrument", (string)null);
                });

            // Mirrors ExecutionLog for order submissions. The shared columns have the same names,
            // types and lengths, but this entity has no dealt, kill or undealt quantities and no
            // trade date.
            modelBuilder.Entity("PelneNo.Models.PO.OrderLog", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasColumnName("id");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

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

                    // OrderDatetime is text of up to 40 characters and is part of the unique index
                    // below. Two rows count as distinct only if their strings differ, even when
                    // both describe the same moment.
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

                    // Order status allows up to 1000 characters, the same as Status and
                    // ErrorMessage.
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

                    // This is the required foreign key to TradingCondition, and it cascades on
                    // delete like ExecutionLog's.
                    b.Property<long>("TradingConditionId")
                        .HasColumnType("bigint")
                        .HasColumnName("tradingConditionId");

                    b.HasKey("Id");

                    b.HasIndex("TradingConditionId");

                    // Each (OrderSerialNumber, OrderDatetime) pair may occur once. Logging the
                    // same serial again needs a different OrderDatetime string.
                    b.HasIndex("OrderSerialNumber", "OrderDatetime")
                        .IsUnique();

                    b.ToTable("orderLog", (string)null);
                });

            // A trading condition belongs to one Client through IDNumber. It is the parent of the
            // order logs, execution logs and expiry-notification records.
            modelBuilder.Entity("PelneNo.Models.PO.TradingCondition", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasColumnName("id");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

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

                    // ContractMonth allows 8 characters here but 10 in OrderLog and ExecutionLog.
                    // A value copied from a log that is longer than 8 characters is rejected when
                    // saved here.
                    b.Property<string>("ContractMonth")
                        .IsRequired()
                        .HasMaxLength(8)
                        .HasColumnType("nvarchar(8)")
                        .HasColumnName("contractMonth");

                    // The only nullable datetime in the model. A null DeactivateDatetime is stored
                    // as NULL, while ActivateDatetime must always have a value.
                    b.Property<DateTime?>("DeactivateDatetime")
                        .HasColumnType("datetime2")
                        .HasColumnName("deactivateDatetime");

                    // Required foreign key to Client.IDNumber, with the same 10-character length
                    // as the client key, so any client key fits.
                    b.Property<string>("IDNumber")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("nvarchar(10)")
                        .HasColumnName("idNumber");

                    // 45 characters holds the longest textual IPv6 form, an IPv4-mapped address
                    // such as ffff:ffff:ffff:ffff:ffff:ffff:255.255.255.255.
                    b.Property<string>("IpAddress")
                        .IsRequired()
                        .HasMaxLength(45)
                        .HasColumnType("nvarchar(45)")
                        .HasColumnName("ipAddress");

                    // A non-nullable int, so a condition saved without setting it stores 0.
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

                    // Maps to a SQL Server bit, non-nullable, where false is stored as 0 and true
                    // as 1.
                    b.Property<bool>("Valid")
                        .HasColumnType("bit")
                        .HasColumnName("valid");

                    b.HasKey("Id");

                    // Indexes the foreign key to Client, which supports looking up all conditions
                    // of one client and the cascade delete from Client.
                    b.HasIndex("IDNumber");

                    b.ToTable("tradingCondition", (string)null);
                });

            // Stores received signals on their own, with no foreign key to any other table.
            modelBuilder.Entity("PelneNo.Models.PO.TradingSignal", b =>
                {
                    // Unlike the other long ids, this one is neither ValueGeneratedOnAdd nor an
                    // identity column. Each signal must arrive with its id already set, and a
                    // duplicate id violates the primary key.
                    b.Property<long>("Id")
                        .HasColumnType("bigint")
                        .HasColumnName("id");

                    // The single-character side column must be exactly one character or empty, and
                    // never null.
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

                    // decimal(10, 3) holds at most 7 digits before the point and 3 after. For
                    // example, 1234567.891 fits, but 12345678.5 overflows the column.
                    b.Property<decimal>("Price")
                        .HasColumnType("decimal(10, 3)")
                        .HasColumnName("price");

                    b.Property<int>("Qty")
                        .HasColumnType("int")
                        .HasColumnName("qty");

                    // Both timestamp columns are non-nullable datetime2, so each signal row
                    // carries two separate moments.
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

            // Relationships are declared only after all entity types exist, because HasOne
            // resolves the target entity by its name string.
            modelBuilder.Entity("PelneNo.Models.PO.ConditionNotificationRecord", b =>
                {
                    // Deleting a TradingCondition deletes its notification records in the
                    // database. IsRequired makes ConditionId non-nullable, so a record cannot
                    // exist without its condition.
                    b.HasOne("PelneNo.Models.PO.TradingCondition", "TradingCondition")
                        .WithMany("ConditionExpiryNotifications")
                        .HasForeignKey("ConditionId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("TradingCondition");
                });

            // Cascade delete means removing a trading condition also removes every execution log
            // that points to it.
            modelBuilder.Entity("PelneNo.Models.PO.ExecutionLog", b =>
                {
                    b.HasOne("PelneNo.Models.PO.TradingCondition", "TradingCondition")
                        .WithMany("ExecutionLogs")
                        .HasForeignKey("TradingConditionId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("TradingCondition");
                });

            // The cascade works the same way for order logs: when a trading condition is deleted,
            // its order logs are removed with it.
            modelBuilder.Entity("PelneNo.Models.PO.OrderLog", b =>
                {
                    b.HasOne("PelneNo.Models.PO.TradingCondition", "TradingCondition")
                        .WithMany("OrderLogs")
                        .HasForeignKey("TradingConditionId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("TradingCondition");
                });

            // The principal here is Client, keyed by IDNumber, and not by a numeric id.
            modelBuilder.Entity("PelneNo.Models.PO.TradingCondition", b =>
                {
                    // Deleting a Client cascades to its trading conditions, and from each of those
                    // to their order logs, execution logs and notification records. A single
                    // client delete can therefore remove many rows across four tables.
                    b.HasOne("PelneNo.Models.PO.Client", "Client")
                        .WithMany("TradingConditions")
                        .HasForeignKey("IDNumber")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Client");
                });

            // Declares the collection side of the Client to TradingCondition relationship, so EF
            // can fill client.TradingConditions when the collection is loaded.
            modelBuilder.Entity("PelneNo.Models.PO.Client", b =>
                {
                    b.Navigation("TradingConditions");
                });

            // Declares the three collection navigations whose inverse references were set up
            // above. The navigation names must match the WithMany names used in the relationship
            // blocks.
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
