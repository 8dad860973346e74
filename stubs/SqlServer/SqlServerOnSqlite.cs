// Stand-in for SQL Server, which these machines do not have: EF Core's SQLite provider, with a
// migrations SQL generator that runs the project's SQL Server migrations on SQLite. Identity columns
// become INTEGER PRIMARY KEY AUTOINCREMENT and nvarchar(max) becomes TEXT; every other SQL Server
// type name is kept, as SQLite accepts it. Raw T-SQL that the code runs is not translated.
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;

namespace SqlServer;

public static class SqlServerOnSqliteExtensions
{
    public static DbContextOptionsBuilder UseSqlServerOnSqlite(this DbContextOptionsBuilder options, string connectionString)
        => options.UseSqlite(connectionString)
            .ReplaceService<IMigrationsSqlGenerator, SqlServerOnSqliteMigrationsSqlGenerator>();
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
