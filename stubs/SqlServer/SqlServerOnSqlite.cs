// Stand-in for SQL Server, which these machines do not have: EF Core's SQLite provider, with a
// migrations SQL generator that runs the project's SQL Server migrations on SQLite. Identity columns
// become INTEGER PRIMARY KEY AUTOINCREMENT and nvarchar(max) becomes TEXT; every other SQL Server
// type name is kept, as SQLite accepts it. A command builder runs the project's raw T-SQL as SQL Server
// would for what it uses: the [dbo]. schema is dropped, TRY_CAST(x AS INT) gives NULL unless x is a whole
// number, GETDATE() is the host's local time, and SqlParameter values go on as SQLite parameters.
using System.Data.Common;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Microsoft.EntityFrameworkCore.Storage;
#pragma warning disable EF1001 // CompositeRelationalParameter carries the raw parameters that SqlQueryRaw was given.
using Microsoft.EntityFrameworkCore.Storage.Internal;

namespace SqlServer;

public static class SqlServerOnSqliteExtensions
{
    public static DbContextOptionsBuilder UseSqlServerOnSqlite(this DbContextOptionsBuilder options, string connectionString)
        => options.UseSqlite(connectionString)
            .ReplaceService<IMigrationsSqlGenerator, SqlServerOnSqliteMigrationsSqlGenerator>()
            .ReplaceService<IRelationalCommandBuilderFactory, SqlServerOnSqliteCommandBuilderFactory>();
}

public sealed class SqlServerOnSqliteCommandBuilderFactory(RelationalCommandBuilderDependencies dependencies)
    : RelationalCommandBuilderFactory(dependencies)
{
    public override IRelationalCommandBuilder Create() => new SqlServerOnSqliteCommandBuilder(Dependencies);
}

public sealed class SqlServerOnSqliteCommandBuilder(RelationalCommandBuilderDependencies dependencies)
    : RelationalCommandBuilder(dependencies)
{
    private const string WholeNumber = "CASE WHEN (trim($1) GLOB '[0-9]*' OR trim($1) GLOB '[+-][0-9]*') AND substr(trim($1), 2) NOT GLOB '*[^0-9]*' THEN CAST(trim($1) AS INTEGER) END";

    public override IRelationalCommand Build()
    {
        var command = base.Build();
        var parameters = command.Parameters.Select(p => p is CompositeRelationalParameter composite
            ? new CompositeRelationalParameter(composite.InvariantName, composite.RelationalParameters.Select(r => new SqlParameterOnSqlite(r)).ToList())
            : p).ToList();
        return new RelationalCommand(Dependencies, ToSqlite(command.CommandText), ToSqlite(command.LogCommandText), parameters);
    }

    private static string ToSqlite(string sql)
    {
        sql = sql.Replace("[dbo].", "", StringComparison.OrdinalIgnoreCase);
        sql = Regex.Replace(sql, @"GETDATE\(\)", "datetime('now', 'localtime')", RegexOptions.IgnoreCase);
        return Regex.Replace(sql, @"TRY_CAST\((.+?) AS INT\)", WholeNumber, RegexOptions.IgnoreCase);
    }
}

public sealed class SqlServerOnSqliteMigrationsSqlGenerator(
    MigrationsSqlGeneratorDependencies dependencies,
    IRelationalAnnotationProvider migrationsAnnotations)
    : SqliteMigrationsSqlGenerator(dependencies, migrationsAnnotations)
{
    private const string SqlServerIdentity = "SqlServer:Identity";
    private const string SqliteAutoincrement = "Sqlite:Autoincrement";

    protected override void Generate(CreateTableOperation operation, IModel? model, MigrationCommandListBuilder builder, bool terminate = true)
    {
        foreach (var column in operation.Columns)
        {
            ToSqliteColumn(column);
        }
        base.Generate(operation, model, builder, terminate);
    }

    /// <summary>
    /// SQLite keeps text of any length whatever a column's declared length, so a migration that only
    /// changes a text column's length, with no target model to rebuild the table from, has nothing to do.
    /// </summary>
    protected override void Generate(AlterColumnOperation operation, IModel? model, MigrationCommandListBuilder builder)
    {
        if (operation.ClrType != typeof(string) || operation.OldColumn.ClrType != typeof(string)
            || operation.IsNullable != operation.OldColumn.IsNullable)
        {
            base.Generate(operation, model, builder);
        }
    }

    protected override void ColumnDefinition(string? schema, string table, string name, ColumnOperation operation, IModel? model, MigrationCommandListBuilder builder)
    {
        ToSqliteColumn(operation);
        base.ColumnDefinition(schema, table, name, operation, model, builder);
    }

    private static void ToSqliteColumn(ColumnOperation column)
    {
        if (column[SqlServerIdentity] is not null || column[SqliteAutoincrement] is true)
        {
            column.ColumnType = "INTEGER";
            column[SqliteAutoincrement] = true;
        }
        else if (column.ColumnType?.EndsWith("(max)", StringComparison.OrdinalIgnoreCase) == true)
        {
            column.ColumnType = "TEXT";
        }
    }
}

/// <summary>
/// One of the raw parameters given to SqlQueryRaw: a SqlParameter goes on as a SqliteParameter.
/// </summary>
public sealed class SqlParameterOnSqlite(IRelationalParameter raw) : RelationalParameterBase(raw.InvariantName)
{
    public override void AddDbParameter(DbCommand command, object? value)
        => raw.AddDbParameter(command, value is DbParameter parameter and not SqliteParameter
            ? new SqliteParameter(parameter.ParameterName, parameter.Value ?? DBNull.Value)
            : value);
}
