/*
 * Loads only the listed ClientOrderSettings keys from the AppSetting table into configuration,
 * building a short-lived context from the source's options action on each Load. Any failure, such
 * as the table not existing yet, is written to the console and leaves those keys out, so values
 * from other sources apply.
 */
using PelneNo.Models.Database;
using PelneNo.Models.PO;
using Microsoft.EntityFrameworkCore;

namespace PelneNo.Configurations;

public class DatabaseConfigurationProvider : ConfigurationProvider
{
    /// <summary>
    /// Keys use the colon path form so they line up with the sections ConfigurationHelper reads.
    /// Rows with other keys are ignored.
    /// </summary>
    private static readonly HashSet<string> AcceptKeys = [
        "ClientOrderSettings:MaxOrderMultiplier",
        "ClientOrderSettings:MinOrderMultiplier",
        "ClientOrderSettings:MaxDailyOrderLimit",
        "ClientOrderSettings:DeactivateCronJob:Mode",
        "ClientOrderSettings:DeactivateCronJob:DayOfWeek",
        "ClientOrderSettings:DeactivateCronJob:DayOfMonth",
        "ClientOrderSettings:DeactivateCronJob:Hour",
        "ClientOrderSettings:DeactivateCronJob:Minute",
        "ClientOrderSettings:DeactivateCronJob:ConditionExpiryDays",
    ];

    private readonly DatabaseConfigurationSource _source;

    public DatabaseConfigurationProvider(DatabaseConfigurationSource source)
    {
        _source = source;
    }

    /// <summary>
    /// Loads the accepted settings from the database.
    /// </summary>
    public override void Load()
    {
        try
        {
            var optionsBuilder = new DbContextOptionsBuilder<OrderPlacementDbContext>();
            _source.OptionsAction(optionsBuilder);

            using var dbContext = new OrderPlacementDbContext(optionsBuilder.Options);
            // EF translates Contains over the set into an SQL IN filter. The rows are only read,
            // so change tracking is skipped.
            var appSettings = dbContext.Set<AppSetting>().AsNoTracking()
                .Where(config => AcceptKeys.Contains(config.Key)).ToList();
            
            foreach (var appSetting in appSettings)
            {
                Data[appSetting.Key] = appSetting.Value;
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine($"appSetting table can't be read ({ex.Message}). If it doesn't exist yet, database migration will create it. Please restart application. ");
        }
    }
}
