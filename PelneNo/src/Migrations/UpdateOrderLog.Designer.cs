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
    [Migration("20250429013424_UpdateOrderLog")]
    partial class UpdateOrderLog
    {
        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasAnnotation("ProductVersion", "8.0.11")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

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

                    b.ToTable("appSetting", (string)null);
                });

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

                    b.HasKey("ConditionId", "Message");

                    b.ToTable("conditionExpiryNotification", (string)null);
                });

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

                    b.Property<string>("ContractMonth")
                        .IsRequired()
                        .HasMaxLength(8)
                        .HasColumnType("nvarchar(8)")
                        .HasColumnName("contractMonth");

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

                    b.HasIndex("IDNumber");

                    b.ToTable("tradingCondition", (string)null);
                });

            modelBuilder.Entity("PelneNo.Models.PO.TradingSignal", b =>
                {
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
                    b.HasOne("PelneNo.Models.PO.TradingCondition", "TradingCondition")
                        .WithMany("ConditionExpiryNotifications")
                        .HasForeignKey("ConditionId")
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

            modelBuilder.Entity("PelneNo.Models.PO.TradingCondition", b =>
                {
                    b.Navigation("ConditionExpiryNotifications");

                    b.Navigation("OrderLogs");
                });
#pragma warning restore 612, 618
        }
    }
}
