/*
 * Widens three text columns of the orderLog table and narrows them back on rollback. Up raises
 * each to nvarchar(1000), and Down restores its earlier length. The old* arguments record each
 * column's prior shape, so the two methods mirror each other. Every column stays non-nullable in
 * both directions.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace PelneNo.Migrations
{
    /// <inheritdoc />
    public partial class UpdateOrderLog : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // status grows from 100 to 1000 characters, so existing values keep fitting.
            migrationBuilder.AlterColumn<string>(
                name: "status",
                table: "orderLog",
                type: "nvarchar(1000)",
                maxLength: 1000,
                nullable: false,
                oldClrType: typeof(string),
                oldType: "nvarchar(100)",
                oldMaxLength: 100);

            // orderStatus grows from 50 to 1000 characters.
            migrationBuilder.AlterColumn<string>(
                name: "orderStatus",
                table: "orderLog",
                type: "nvarchar(1000)",
                maxLength: 1000,
                nullable: false,
                oldClrType: typeof(string),
                oldType: "nvarchar(50)",
                oldMaxLength: 50);

            // errorMessage grows from 200 to 1000, matching the nvarchar(1000) the target model
            // gives all three columns.
            migrationBuilder.AlterColumn<string>(
                name: "errorMessage",
                table: "orderLog",
                type: "nvarchar(1000)",
                maxLength: 1000,
                nullable: false,
                oldClrType: typeof(string),
                oldType: "nvarchar(200)",
                oldMaxLength: 200);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Narrowing status back to 100 means that, on SQL Server, any stored value longer than
            // the old limit makes this ALTER fail rather than be cut.
            migrationBuilder.AlterColumn<string>(
                name: "status",
                table: "orderLog",
                type: "nvarchar(100)",
                maxLength: 100,
                nullable: false,
                oldClrType: typeof(string),
                oldType: "nvarchar(1000)",
                oldMaxLength: 1000);

            // orderStatus returns to 50 characters, under the same length risk.
            migrationBuilder.AlterColumn<string>(
                name: "orderStatus",
                table: "orderLog",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: false,
                oldClrType: typeof(string),
                oldType: "nvarchar(1000)",
                oldMaxLength: 1000);

            // errorMessage returns to 200 characters.
            migrationBuilder.AlterColumn<string>(
                name: "errorMessage",
                table: "orderLog",
                type: "nvarchar(200)",
                maxLength: 200,
                nullable: false,
                oldClrType: typeof(string),
                oldType: "nvarchar(1000)",
                oldMaxLength: 1000);
        }
    }
}
