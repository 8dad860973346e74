/*
 * Registers a database-backed configuration source whose context is configured by optionsAction.
 * Sources added after it override it for shared keys.
 */
using PelneNo.Models.Database;
using PelneNo.Models.PO;
using Microsoft.EntityFrameworkCore;

namespace PelneNo.Configurations;

public static class DatabaseConfigurationExtensions
{
    public static IConfigurationBuilder AddDatabaseConfiguration(this IConfigurationBuilder builder, Action<DbContextOptionsBuilder> optionsAction)
    {
        return builder.Add(new DatabaseConfigurationSource()
        {
            OptionsAction = optionsAction
        });
    }
}
