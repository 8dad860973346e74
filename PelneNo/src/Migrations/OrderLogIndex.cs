/*
 * Adds a unique composite index over orderSerialNumber and orderDatetime on the orderLog table,
 * and removes it again when the migration is rolled back. Up and Down mirror each other through
 * the same index name, so Down only drops what Up created. BuildTargetModel describes the whole
 * model the schema should match once Up has run. That model has six entity types on SQL Server
 * tables: string keys for settings, clients and instruments, a database-generated bigint identity
 * key for order logs and trading conditions, and a bigint key with no generation configured for
 * trading signals. Its cascade-deleting links run from client to trading condition to order log.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using PelneNo.Models.Database;

#nullable disable

namespace PelneNo.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(OrderPlacementDbContext))]
    [Migration("20241114143400_OrderLogIndex")]
    public class OrderLogIndex : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the index is unique, inserting a second orderLog row with the same serial
            // number and order datetime text fails in the database. For example, a row with serial
            // "S1" and datetime text "T1" is rejected when another row already holds that same
            // pair. Any existing duplicate pair makes this index creation fail, so the table must
            // hold none before Up runs.
            migrationBuilder.CreateIndex(
                name: "IX_orderLog_orderSerialNumber_orderDatetime",
                table: "orderLog",
                columns: new[] { "orderSerialNumber", "orderDatetime" },
                unique: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The name and table here must match the ones used in Up, or rolling back would look
            // for an index that does not exist.
            migrationBuilder.DropIndex(
                name: "IX_orderLog_orderSerialNumber_orderDatetime",
                table: "orderLog");
        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // The limit of 128 matches the SQL Server maximum identifier length, which bounds the
            // table, column and index names in this model.
            modelBuilder
                .HasAnnotation("ProductVersion", "8.0.10")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // This sets identity columns as the model-wide default strategy for generated numeric
            // keys. The two bigint keys below still declare it on the property as well.
            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

            // Application settings form a key/value table keyed by setting name rather than by a
            // generated number.
            modelBuilder.Entity("PelneNo.Models.PO.AppSetting", b =>
                {
                    // As the primary key this column is non-nullable even without IsRequired.
                    // Names longer than 100 characters do not fit.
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

                    b.ToTable("appSetting");
                });

            // A client is keyed by its ID number, and trading conditions point back to it through
            // that same value.
            modelBuilder.Entity("PelneNo.Models.PO.Client", b =>
                {
                    // This key is nvarchar(10), the same as TradingCondition.IDNumber, the foreign
                    // key that refers to it. Both lengths need to stay equal for every referenced
                    // value to fit.
                    b.Property<string>("IDNumber")
                        .HasMaxLength(10)
                        .HasColumnType("nvarchar(10)")
                        .HasColumnName("idNumber");

                    // This is the only non-key column in the client table without IsRequired, so
                    // it is nullable and a client may have no token.
                    b.Property<string>("LineNotifyToken")
                        .HasMaxLength(200)
                        .HasColumnType("nvarchar(200)")
                        .HasColumnName("lineNotifyToken");

                    b.HasKey("IDNumber");

                    b.ToTable("client");
                });

            modelBuilder.Entity("PelneNo.Models.PO.Instrument", b =>
                {
                    b.Property<string>("SymbolRoot")
                        .HasMaxLength(30)
                        .HasColumnType("nvarchar(30)")
                        .HasColumnName("symbolRoot");

                    // nvarchar(max) puts no length limit on this text, and the schema imposes no
                    // format on what is stored in it.
                    b.Property<string>("TradableSymbolRoots")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)")
                        .HasColumnName("tradableSymbolRoots");

                    b.HasKey("SymbolRoot");

                    b.ToTable("instrument");
                });

            modelBuilder.Entity("PelneNo.Models.PO.OrderLog", b =>
                {
                    // Together with UseIdentityColumn below, the database assigns this id on
                    // insert. Inserting code leaves it unset and reads the new value back after
                    // saving.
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
                        .HasMaxLength(200)
                        .HasColumnType("nvarchar(200)")
                        .HasColumnName("errorMessage");

                    // The order datetime is stored as text up to 40 characters, not as a date
                    // type. Sorting, comparison and the unique index all work on the string, so
                    // the same instant written in two formats counts as two different values.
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

                    // The quantity is a non-nullable int with no range constraint in the schema,
                    // so zero or negative values are not rejected here.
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
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)")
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

                    // Unlike OrderDatetime, this timestamp is a real datetime2 column and cannot
                    // be null.
                    b.Property<DateTime>("RecordDatetime")
                        .HasColumnType("datetime2")
                        .HasColumnName("recordDatetime");

                    b.Property<string>("Status")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("nvarchar(100)")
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

                    // This is the required foreign key to tradingCondition. Every order log row
                    // must name an existing trading condition id.
                    b.Property<long>("TradingConditionId")
                        .HasColumnType("bigint")
                        .HasColumnName("tradingConditionId");

                    b.HasKey("Id");

                    // This index on the foreign key supports lookups of a condition's order logs
                    // and the cascade delete defined further down.
                    b.HasIndex("TradingConditionId");

                    // This matches the index created in Up. The snapshot and the migration must
                    // agree here, or the next model comparison would see a difference.
                    b.HasIndex("OrderSerialNumber", "OrderDatetime")
                        .IsUnique();

                    b.ToTable("orderLog");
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

                    // This column allows 8 characters, while OrderLog.ContractMonth allows 10. A
                    // value moving from a condition into an order log always fits, but an order
                    // log value longer than 8 characters would not fit here.
                    b.Property<string>("ContractMonth")
                        .IsRequired()
                        .HasMaxLength(8)
                        .HasColumnType("nvarchar(8)")
                        .HasColumnName("contractMonth");

                    // This is the only nullable date column in the model, so a trading condition
                    // row may have no deactivate time at all.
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

                    // This is a non-nullable bit column, so every row stores true or false
                    // explicitly.
                    b.Property<bool>("Valid")
                        .HasColumnType("bit")
                        .HasColumnName("valid");

                    b.HasKey("Id");

                    // This indexes the foreign key to client, used when a client's conditions are
                    // looked up or cascade-deleted.
                    b.HasIndex("IDNumber");

                    b.ToTable("tradingCondition");
                });

            // Trading signals have no relationship to any other entity in this model.
            modelBuilder.Entity("PelneNo.Models.PO.TradingSignal", b =>
                {
                    // Unlike the OrderLog and TradingCondition keys, no value generation is
                    // configured for this id in the snapshot, so the inserting code has to supply
                    // it.
                    b.Property<long>("Id")
                        .HasColumnType("bigint")
                        .HasColumnName("id");

                    // Only one character fits, so the buy/sell side is stored as a single-letter
                    // code.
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

                    // decimal(10, 3) keeps 3 decimal places and 7 integer digits. The largest
                    // value is 9999999.999, and 12345678.5 is too wide to store.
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

                    b.ToTable("tradingSignal");
                });

            modelBuilder.Entity("PelneNo.Models.PO.OrderLog", b =>
                {
                    // This relationship is required with cascade delete, so deleting a trading
                    // condition also deletes every order log that refers to it.
                    b.HasOne("PelneNo.Models.PO.TradingCondition", "TradingCondition")
                        .WithMany("OrderLogs")
                        .HasForeignKey("TradingConditionId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // This exposes the owning condition as a reference on each order log. The
                    // matching collection side is declared on TradingCondition at the end.
                    b.Navigation("TradingCondition");
                });

            modelBuilder.Entity("PelneNo.Models.PO.TradingCondition", b =>
                {
                    // Deleting a client cascades to its trading conditions, and that delete
                    // cascades again to their order logs. One client delete can therefore remove
                    // rows from two other tables.
                    b.HasOne("PelneNo.Models.PO.Client", "Client")
                        .WithMany("TradingConditions")
                        .HasForeignKey("IDNumber")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Client");
                });

            modelBuilder.Entity("PelneNo.Models.PO.Client", b =>
                {
                    // This is the collection side of the client-to-condition relationship set up
                    // just above.
                    b.Navigation("TradingConditions");
                });

            modelBuilder.Entity("PelneNo.Models.PO.TradingCondition", b =>
                {
                    // This is the collection side of the condition-to-order-log relationship,
                    // pairing with the WithMany("OrderLogs") call in the OrderLog block.
                    b.Navigation("OrderLogs");
                });
#pragma warning restore 612, 618
        }
    }
}
