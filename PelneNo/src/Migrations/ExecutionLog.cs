/*
 * Up creates the executionLog table, in which each row belongs to a tradingCondition row through a
 * cascading foreign key. It adds a unique index over serial number, order number and trade date,
 * plus a plain index on that foreign key. Down drops the table again. The partial class's other
 * half records the full model snapshot that matches this step. Because of the foreign key,
 * tradingCondition with its id column must already exist when Up runs.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace PelneNo.Migrations
{
    /// <inheritdoc />
    public partial class ExecutionLog : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Every column is NOT NULL, and id is an identity starting at 1 and stepping by 1.
            // Prices and dates are kept as nvarchar text, so SQL compares them as strings: "10.2"
            // sorts before "9.5".
            migrationBuilder.CreateTable(
                name: "executionLog",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    tradingConditionId = table.Column<long>(type: "bigint", nullable: false),
                    strategyId = table.Column<int>(type: "int", nullable: false),
                    orderSource = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    orderSerialNumber = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    orderNumber = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    brokerageAccount = table.Column<string>(type: "nvarchar(40)", maxLength: 40, nullable: false),
                    symbol = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    symbolChineseName = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: false),
                    buySell = table.Column<string>(type: "nvarchar(5)", maxLength: 5, nullable: false),
                    orderPrice = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                    orderQty = table.Column<int>(type: "int", nullable: false),
                    avgDealtPrice = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                    dealtQty = table.Column<int>(type: "int", nullable: false),
                    unDealtQty = table.Column<int>(type: "int", nullable: false),
                    killQty = table.Column<int>(type: "int", nullable: false),
                    orderType = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    positionType = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    timeInForce = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    tradeDate = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    executionDatetime = table.Column<string>(type: "nvarchar(40)", maxLength: 40, nullable: false),
                    recordDatetime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    contractMonth = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    status = table.Column<string>(type: "nvarchar(1000)", maxLength: 1000, nullable: false),
                    errorCode = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    errorMessage = table.Column<string>(type: "nvarchar(1000)", maxLength: 1000, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_executionLog", x => x.id);
                    // With cascade, deleting a tradingCondition row also deletes its execution
                    // rows. An insert whose tradingConditionId matches no tradingCondition id is
                    // rejected.
                    table.ForeignKey(
                        name: "FK_executionLog_tradingCondition_tradingConditionId",
                        column: x => x.tradingConditionId,
                        principalTable: "tradingCondition",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                });

            // This makes the three values a natural key. A second row with serial "A1", order "B2"
            // and tradeDate "X" fails on insert. The same serial and order with a different
            // tradeDate is accepted.
            migrationBuilder.CreateIndex(
                name: "IX_executionLog_orderSerialNumber_orderNumber_tradeDate",
                table: "executionLog",
                columns: new[] { "orderSerialNumber", "orderNumber", "tradeDate" },
                unique: true);

            // Indexing the foreign key lets lookups of one condition's executions, and cascade
            // deletes from tradingCondition, find rows without scanning the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_executionLog_tradingConditionId",
                table: "executionLog",
                column: "tradingConditionId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its primary key, both indexes and the foreign key,
            // so no separate drop calls are needed. All stored execution rows are lost.
            migrationBuilder.DropTable(
                name: "executionLog");
        }
    }
}
