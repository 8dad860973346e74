/*
 * Adds the conditionExpiryNotification table, which stores timestamped messages per trading
 * condition, and removes it again on rollback; Up creates the table with its key and foreign key,
 * Down drops it.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace PelneNo.Migrations
{
    /// <inheritdoc />
    public partial class NotificationRecord : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "conditionExpiryNotification",
                columns: table => new
                {
                    conditionId = table.Column<long>(type: "bigint", nullable: false),
                    message = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: false),
                    datetime = table.Column<DateTime>(type: "datetime2", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key allows each message text once per condition, so inserting
                    // the same conditionId and message pair again fails as a duplicate key.
                    table.PrimaryKey("PK_conditionExpiryNotification", x => new { x.conditionId, x.message });
                    // Deleting a tradingCondition row also deletes its notification rows through
                    // this cascade.
                    table.ForeignKey(
                        name: "FK_conditionExpiryNotification_tradingCondition_conditionId",
                        column: x => x.conditionId,
                        principalTable: "tradingCondition",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Only this table is dropped, because Up creates nothing else.
            migrationBuilder.DropTable(
                name: "conditionExpiryNotification");
        }
    }
}
