/*
 * Changes only the length of tradingCondition.ipAddress and keeps it non-null. The old* arguments
 * describe the column as it was, so the migration states both shapes.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using PelneNo.Models.Database;

#nullable disable

namespace PelneNo.Migrations
{
    /// <summary>
    /// Widens the condition's client address from 15 characters, an IPv4 address, to 45, which
    /// holds any IPv6 address.
    /// </summary>
    [DbContext(typeof(OrderPlacementDbContext))]
    [Migration("20261214000000_IpAddressLength")]
    public class IpAddressLength : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Up never touches data: every stored value of up to 15 characters still fits in 45.
            migrationBuilder.AlterColumn<string>(
                name: "ipAddress",
                table: "tradingCondition",
                type: "nvarchar(45)",
                maxLength: 45,
                nullable: false,
                oldClrType: typeof(string),
                oldType: "nvarchar(15)",
                oldMaxLength: 15);
        }

        /// <summary>
        /// Narrowing back to 15 fails on SQL Server while any stored address is longer, such as an
        /// IPv6 address, so Down succeeds only once no row holds more than 15 characters.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AlterColumn<string>(
                name: "ipAddress",
                table: "tradingCondition",
                type: "nvarchar(15)",
                maxLength: 15,
                nullable: false,
                oldClrType: typeof(string),
                oldType: "nvarchar(45)",
                oldMaxLength: 45);
        }
    }
}
