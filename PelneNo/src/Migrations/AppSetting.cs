/*
 * Adds a key/value settings table to an Entity Framework Core model on SQL Server. Up creates the
 * appSetting table with a non-null settingKey of up to 100 characters as its primary key and a
 * non-null settingValue of up to 200 characters. Down drops the table again, so the two are exact
 * reverses. BuildTargetModel records the whole model as it stands once this migration is applied:
 * entities, properties, keys, indexes and then relationships. This includes the client,
 * instrument, orderLog, tradingCondition and tradingSignal tables that Up leaves untouched.
 * Entities are named by string rather than by CLR type, so the recorded model does not depend on
 * the current model classes.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;

using PelneNo.Models.Database;

#nullable disable

namespace PelneNo.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(OrderPlacementDbContext))]
    [Migration("20240812104523_AppSetting")]
    public class AppSetting : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The table has just two columns, and neither accepts null. A setting is therefore
            // stored only with a value, and a value longer than 200 characters will not fit the
            // column.
            migrationBuilder.CreateTable(
                name: "appSetting",
                columns: table => new
                {
                    settingKey = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: false),
                    settingValue = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: false)
                },
                constraints: table =>
                {
                    // The key constraint makes each settingKey unique. Inserting a second row with
                    // an existing key is rejected by the database instead of adding a duplicate
                    // setting.
                    table.PrimaryKey("PK_appSetting", x => x.settingKey);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table removes every stored setting along with it, so rolling this
            // migration back loses that data.
            migrationBuilder.DropTable(
                name: "appSetting");
        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // The identifier limit of 128 characters bounds the names the model generates for
            // keys, indexes and constraints to what SQL Server accepts.
            modelBuilder
                .HasAnnotation("ProductVersion", "8.0.6")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // Makes identity columns the default way key values marked as generated on add are
            // produced. Here that applies to the Id keys of orderLog and tradingCondition.
            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

            // This block mirrors the columns created in Up, so the recorded model and the table
            // agree on names, types and lengths.
            modelBuilder.Entity("PelneNo.Models.PO.AppSetting", b =>
                {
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

                    // A null schema places the table in the database's default schema.
                    b.ToTable("appSetting", (string)null);
                });

            // Client is keyed by IDNumber, a string of up to 10 characters. LineNotifyToken has no
            // IsRequired, so a client row may exist without a token.
            modelBuilder.Entity("PelneNo.Models.PO.Client", b =>
                {
                    b.Property<string>("IDNumber")
                        .HasMaxLength(10)
                        .HasColumnType("nvarchar(10)")
                        .HasColumnName("idNumber");

                    b.Property<string>("LineNotifyToken")
                        .HasMaxLength(200)
                        .HasColumnType("nvarchar(200)")
                        .HasColumnName("lineNotifyToken");

                    b.HasKey("IDNumber");

                    b.ToTable("client", (string)null);
                });

            // TradableSymbolRoots is nvarchar(max) with no length limit, unlike every other string
            // column in this model, which has a fixed maximum.
            modelBuilder.Entity("PelneNo.Models.PO.Instrument", b =>
                {
                    b.Property<string>("SymbolRoot")
                        .HasMaxLength(30)
                        .HasColumnType("nvarchar(30)")
                        .HasColumnName("symbolRoot");

                    b.Property<string>("TradableSymbolRoots")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)")
                        .HasColumnName("tradableSymbolRoots");

                    b.HasKey("SymbolRoot");

                    b.ToTable("instrument", (string)null);
                });

            modelBuilder.Entity("PelneNo.Models.PO.OrderLog", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasColumnName("id");

                    // Together with ValueGeneratedOnAdd, this makes the database assign Id on
                    // insert. Code adding an order log leaves Id unset, and the generated value is
                    // read back after saving.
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

                    // The order time is stored as text of up to 40 characters, while
                    // RecordDatetime below is datetime2. Filtering or sorting on orderDatetime in
                    // a query therefore compares strings, not dates.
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

                    // OrderPrice is text of up to 15 characters, not the decimal type that
                    // tradingSignal uses for price. A price must be converted to a string before
                    // it is stored here.
                    b.Property<string>("OrderPrice")
                        .IsRequired()
                        .HasMaxLength(15)
                        .HasColumnType("nvarchar(15)")
                        .HasColumnName("orderPrice");

                    // Value-type columns such as OrderQty, StrategyId and RecordDatetime are
                    // non-null without IsRequired, because an int or DateTime cannot hold null.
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

                    b.Property<long>("TradingConditionId")
                        .HasColumnType("bigint")
                        .HasColumnName("tradingConditionId");

                    b.HasKey("Id");

                    // The index on TradingConditionId supports the foreign key declared further
                    // down. It speeds up finding all order logs of one trading condition.
                    b.HasIndex("TradingConditionId");

                    b.ToTable("orderLog", (string)null);
                });

            // Like OrderLog, TradingCondition takes a database-generated bigint identity as its
            // key.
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

                    // ContractMonth is limited to 8 characters here but to 10 in orderLog. A value
                    // copied from a trading condition into an order log always fits.
                    b.Property<string>("ContractMonth")
                        .IsRequired()
                        .HasMaxLength(8)
                        .HasColumnType("nvarchar(8)")
                        .HasColumnName("contractMonth");

                    // DeactivateDatetime is the only nullable column of this entity; every other
                    // property is either IsRequired or a value type. A null value leaves the
                    // condition without a deactivation time.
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

                    b.Property<bool>("Valid")
                        .HasColumnType("bit")
                        .HasColumnName("valid");

                    b.HasKey("Id");

                    // The index on IDNumber backs the foreign key to client, so looking up one
                    // client's trading conditions does not scan the table.
                    b.HasIndex("IDNumber");

                    b.ToTable("tradingCondition", (string)null);
                });

            // Unlike OrderLog and TradingCondition, this Id has neither ValueGeneratedOnAdd nor an
            // identity setting. The code inserting a trading signal must supply the id itself, and
            // a duplicate id is rejected by the primary key.
            modelBuilder.Entity("PelneNo.Models.PO.TradingSignal", b =>
                {
                    b.Property<long>("Id")
                        .HasColumnType("bigint")
                        .HasColumnName("id");

                    // Bs holds exactly one character at most.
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

                    // decimal(10, 3) keeps 10 digits in total with 3 after the point, so the
                    // largest storable price is 9999999.999.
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

            // Every order log must belong to a trading condition through TradingConditionId.
            // Cascade means deleting a trading condition also deletes all of its order logs.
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
                    // Each trading condition must reference an existing client through IDNumber,
                    // which matches the client key in type and length (nvarchar(10)). With cascade
                    // here and on order logs, deleting a client deletes its trading conditions
                    // and, through them, their order logs.
                    b.HasOne("PelneNo.Models.PO.Client", "Client")
                        .WithMany("TradingConditions")
                        .HasForeignKey("IDNumber")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Client");
                });

            // These inverse navigations complete the two one-to-many relationships declared above.
            // Client has TradingConditions, and TradingCondition has OrderLogs, so both sides can
            // be walked from loaded entities.
            modelBuilder.Entity("PelneNo.Models.PO.Client", b =>
                {
                    b.Navigation("TradingConditions");
                });

            modelBuilder.Entity("PelneNo.Models.PO.TradingCondition", b =>
                {
                    b.Navigation("OrderLogs");
                });
        }
    }
}
