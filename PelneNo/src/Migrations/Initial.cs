/*
 * Builds the first schema: five tables, three of them chained by cascading foreign keys from
 * client to tradingCondition to orderLog, with an index on each foreign key column. Up creates
 * parent tables before the tables that reference them. Down drops them in the reverse of that
 * dependency order, so neither direction meets a missing or still-referenced table.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using PelneNo.Models.Database;

#nullable disable

namespace PelneNo.Migrations
{
    /// <summary>
    /// Creates the tables that the later migrations build on, as AppSetting's target model shows
    /// them.
    /// </summary>
    [DbContext(typeof(OrderPlacementDbContext))]
    [Migration("20240801000000_Initial")]
    public class Initial : Migration
    {
        /// <summary>
        /// The CreateTable calls run in order, so client exists before tradingCondition names it as
        /// principal, and tradingCondition exists before orderLog.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Clients are keyed by their 10-character ID number, which tradingCondition.idNumber
            // references; the notify token may be null.
            migrationBuilder.CreateTable(
                name: "client",
                columns: table => new
                {
                    idNumber = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    lineNotifyToken = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_client", x => x.idNumber);
                });

            // The root is the key, up to 30 characters, and tradableSymbolRoots is required text
            // of any length. tradingCondition.symbolRoot holds only 20 characters, so a root
            // longer than that fits here but not in a condition.
            migrationBuilder.CreateTable(
                name: "instrument",
                columns: table => new
                {
                    symbolRoot = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: false),
                    tradableSymbolRoots = table.Column<string>(type: "nvarchar(max)", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_instrument", x => x.symbolRoot);
                });

            // Signal ids have no identity annotation, so the inserting code must supply each id.
            // decimal(10, 3) keeps 3 decimals and 7 integer digits, so 1234567.891 fits and
            // 12345678 does not; bs holds a single character.
            migrationBuilder.CreateTable(
                name: "tradingSignal",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false),
                    strategyId = table.Column<int>(type: "int", nullable: false),
                    symbol = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    price = table.Column<decimal>(type: "decimal(10, 3)", nullable: false),
                    datetime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    receiveDatetime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    qty = table.Column<int>(type: "int", nullable: false),
                    bs = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: false),
                    positionType = table.Column<string>(type: "nvarchar(5)", maxLength: 5, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_tradingSignal", x => x.id);
                });

            // Condition ids are identity values starting at 1 and stepping by 1.
            // deactivateDatetime is nullable for conditions not yet deactivated, and the
            // deactivation jobs set it alongside clearing valid. ipAddress starts at 15 characters
            // and is widened by IpAddressLength.
            migrationBuilder.CreateTable(
                name: "tradingCondition",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    strategyId = table.Column<int>(type: "int", nullable: false),
                    idNumber = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    branchCode = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    accountNumber = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: false),
                    ipAddress = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                    activateDatetime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    deactivateDatetime = table.Column<DateTime>(type: "datetime2", nullable: true),
                    valid = table.Column<bool>(type: "bit", nullable: false),
                    symbolRoot = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    contractMonth = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: false),
                    orderMultiplier = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The condition id is also the principal column that orderLog's foreign key
                    // points at.
                    table.PrimaryKey("PK_tradingCondition", x => x.id);
                    // Cascade: deleting a client deletes its conditions, and through orderLog's
                    // own cascade their order logs too.
                    table.ForeignKey(
                        name: "FK_tradingCondition_client_idNumber",
                        column: x => x.idNumber,
                        principalTable: "client",
                        principalColumn: "idNumber",
                        onDelete: ReferentialAction.Cascade);
                });

            // Every column except id is required. orderPrice and orderDatetime are stored as text,
            // unlike recordDatetime, so they sort and compare as strings in SQL.
            migrationBuilder.CreateTable(
                name: "orderLog",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    tradingConditionId = table.Column<long>(type: "bigint", nullable: false),
                    strategyId = table.Column<int>(type: "int", nullable: false),
                    orderSource = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    orderNumber = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    orderSerialNumber = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    brokerageAccount = table.Column<string>(type: "nvarchar(40)", maxLength: 40, nullable: false),
                    symbol = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    symbolChineseName = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: false),
                    buySell = table.Column<string>(type: "nvarchar(5)", maxLength: 5, nullable: false),
                    orderPrice = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                    orderQty = table.Column<int>(type: "int", nullable: false),
                    timeInForce = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    positionType = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    orderType = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    orderDatetime = table.Column<string>(type: "nvarchar(40)", maxLength: 40, nullable: false),
                    recordDatetime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    contractMonth = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    orderStatus = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    status = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: false),
                    errorCode = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    errorMessage = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_orderLog", x => x.id);
                    // Each log belongs to one condition; deleting the condition deletes its logs.
                    table.ForeignKey(
                        name: "FK_orderLog_tradingCondition_tradingConditionId",
                        column: x => x.tradingConditionId,
                        principalTable: "tradingCondition",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Both indexes cover the foreign key columns, so lookups by client or condition, and
            // the cascade deletes, can use an index instead of scanning the table.
            migrationBuilder.CreateIndex(
                name: "IX_tradingCondition_idNumber",
                table: "tradingCondition",
                column: "idNumber");

            migrationBuilder.CreateIndex(
                name: "IX_orderLog_tradingConditionId",
                table: "orderLog",
                column: "tradingConditionId");
        }

        /// <summary>
        /// Down undoes Up; dropping a table also drops its indexes and keys, so no separate index
        /// drops are needed.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // orderLog goes first because it references tradingCondition; dropping the parent
            // while orderLog exists would fail on the foreign key.
            migrationBuilder.DropTable(
                name: "orderLog");

            // tradingSignal and instrument reference nothing and nothing references them, so their
            // place in the order does not matter.
            migrationBuilder.DropTable(
                name: "tradingSignal");

            migrationBuilder.DropTable(
                name: "instrument");

            // Follows orderLog and precedes client, which it references.
            migrationBuilder.DropTable(
                name: "tradingCondition");

            // Last, since tradingCondition held the only reference to it.
            migrationBuilder.DropTable(
                name: "client");
        }
    }
}
