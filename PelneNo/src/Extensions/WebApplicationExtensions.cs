/*
 * Holds startup steps that extend WebApplication and return it so they can be chained: migrating
 * and seeding the databases, loading ConfigurationHelper, registering the Coravel job schedules,
 * and resolving services early. Each step opens its own DI scope to resolve services and disposes
 * it before returning. The schedules read ConfigurationHelper values once, when they are
 * registered. A later change to the daylight-saving flag or the deactivation mode does not move
 * them.
 */
using Coravel;
using PelneNo.Configurations;
using PelneNo.Jobs;
using PelneNo.LordeRel;
using PelneNo.Models.Database;
using PelneNo.Models.PO;
using PelneNo.Services;
using PelneNo.SocketClients;
using Microsoft.EntityFrameworkCore;
using System;

namespace PelneNo.Extensions;

public static class WebApplicationExtensions
{
    public static WebApplication CreateDbIfNotExists(this WebApplication app)
    {
        using (var scope = app.Services.CreateScope())
        {
            var services = scope.ServiceProvider;

            try
            {
                var orderPlacementDbContext = services.GetRequiredService<OrderPlacementDbContext>();
                // Migrate applies pending migrations only to OrderPlacementDbContext. The
                // ECommerce context is handed to the initializer without being migrated here.
                orderPlacementDbContext.Database.Migrate();

                var eCommerceDbContext = services.GetRequiredService<ECommerceDbContext>();
                DbInitializer.Initialize(orderPlacementDbContext, eCommerceDbContext);
            }
            catch (Exception exception)
            {
                // Any failure in migration or seeding is logged and swallowed, so startup
                // continues even when the database step fails.
                var logger = services.GetRequiredService<ILogger<Program>>();
                logger.LogError(exception, "An error occurred creating the DB.");
            }

            return app;
        }
    }

    public static WebApplication ConfigureCoravelJob(this WebApplication app)
    {
        app.Services.UseScheduler(scheduler =>
        {
            // This is a Windows time zone ID, and every Zoned schedule below reads its DailyAt or
            // cron times as local times in this zone.
            var timeZone = TimeZoneInfo.FindSystemTimeZoneById("Taipei Standard Time");

            // Job：更新合約的週結算日
            scheduler.Schedule<UpdateInstrumentHotContractJob>()
                .DailyAt(14, 50)
                .Zoned(timeZone)
                .PreventOverlapping(nameof(UpdateInstrumentHotContractJob));

            // Job：刷新合約清單
            scheduler.Schedule<RefreshTaiwanContractInfosJob>()
                .DailyAt(7, 50)
                .Zoned(timeZone)
                .PreventOverlapping(nameof(RefreshTaiwanContractInfosJob))
                .RunOnceAtStart();
            // The three daily Taiwan refreshes share one PreventOverlapping key, the job name, so
            // a run still in progress blocks another instead of both running. Only the first
            // schedule also runs once at start.
            scheduler.Schedule<RefreshTaiwanContractInfosJob>()
                .DailyAt(14, 45)
                .Zoned(timeZone)
                .PreventOverlapping(nameof(RefreshTaiwanContractInfosJob));
            // The settlement rule job scheduled next uses the cron "0-30/5 14 * * 1-5". It fires
            // at 14:00, 14:05 and so on through 14:30, seven runs, Monday to Friday, all before
            // the 14:45 refresh.
            scheduler.Schedule<RefreshTaiwanContractInfosJob>()
                .DailyAt(17, 10)
                .Zoned(timeZone)
                .PreventOverlapping(nameof(RefreshTaiwanContractInfosJob));

            // Job：排定交易條件的週結算日
            scheduler.Schedule<ScheduleSettlementRuleJob>()
                .Cron("0-30/5 14 * * 1-5")
                .Zoned(timeZone)
                .PreventOverlapping(nameof(ScheduleSettlementRuleJob));

            // Under daylight saving both oversea jobs move one hour earlier, to 05:40 and 05:50
            // instead of 06:40 and 06:50. The refresh stays ten minutes ahead of the hot-contract
            // update either way.
            if (ConfigurationHelper.IsDaylightSaving)
            {
                // Job：刷新合約清單
                scheduler.Schedule<RefreshOverseaContractInfosJob>()
                    .DailyAt(5, 40)
                    .Zoned(timeZone)
                    .PreventOverlapping(nameof(RefreshOverseaContractInfosJob))
                    .RunOnceAtStart();

                // This second UpdateInstrumentHotContractJob schedule shares the job-name lock
                // with the 14:50 one, so the two runs cannot overlap.
                scheduler.Schedule<UpdateInstrumentHotContractJob>()
                    .DailyAt(5, 50)
                    .Zoned(timeZone)
                    .PreventOverlapping(nameof(UpdateInstrumentHotContractJob));
            }
            else
            {
                // Job：刷新合約清單
                scheduler.Schedule<RefreshOverseaContractInfosJob>()
                    .DailyAt(6, 40)
                    .Zoned(timeZone)
                    .PreventOverlapping(nameof(RefreshOverseaContractInfosJob))
                    .RunOnceAtStart();

                scheduler.Schedule<UpdateInstrumentHotContractJob>()
                    .DailyAt(6, 50)
                    .Zoned(timeZone)
                    .PreventOverlapping(nameof(UpdateInstrumentHotContractJob));
            }

            // Job：檢查訂閱是否到期
            scheduler.Schedule<CheckSubscriptionValidityJob>()
                .DailyAt(0, 10)
                .Zoned(timeZone)
                .PreventOverlapping(nameof(CheckSubscriptionValidityJob));
            // Job：執行停止下單條件（指定時間、根據規則中的時間重複）
            if (ConfigurationHelper.DeactivateCronJobSettings.Mode == DeactivateCronJobMode.Daily)
            { // 指定時間
                // Only one deactivation setup is registered, picked by Mode. A mode matching none
                // of the four branches registers no deactivation job at all.
                scheduler.Schedule<DeactivateAllTradingConditionsJob>()
                    .DailyAt(ConfigurationHelper.DeactivateCronJobSettings.Hour, ConfigurationHelper.DeactivateCronJobSettings.Minute)
                    .Zoned(timeZone)
                    .PreventOverlapping(nameof(DeactivateAllTradingConditionsJob));
            }
            else if (ConfigurationHelper.DeactivateCronJobSettings.Mode == DeactivateCronJobMode.Weekly)
            {
                string dayOfWeek = ConfigurationHelper.DeactivateCronJobSettings.DayOfWeek.ToString();
                // This is a five-field cron: minute, hour, any day of month, any month, then the
                // weekday text. For example, Minute 30 and Hour 13 give "30 13 * * " followed by
                // that text.
                string cron = $"{ConfigurationHelper.DeactivateCronJobSettings.Minute} {ConfigurationHelper.DeactivateCronJobSettings.Hour} * * {dayOfWeek}";
                scheduler.Schedule<DeactivateAllTradingConditionsJob>()
                    .Cron(cron)
                    .Zoned(timeZone)
                    .PreventOverlapping(nameof(DeactivateAllTradingConditionsJob));
            }
            else if (ConfigurationHelper.DeactivateCronJobSettings.Mode == DeactivateCronJobMode.Monthly)
            {
                // Day of month goes in the third field. For example, Minute 0, Hour 14 and
                // DayOfMonth 15 give "0 14 15 * *", which fires at 14:00 on the 15th of every
                // month. Months that lack the configured day get no run.
                string cron = $"{ConfigurationHelper.DeactivateCronJobSettings.Minute} {ConfigurationHelper.DeactivateCronJobSettings.Hour} {ConfigurationHelper.DeactivateCronJobSettings.DayOfMonth} * *";
                scheduler.Schedule<DeactivateAllTradingConditionsJob>()
                    .Cron(cron)
                    .Zoned(timeZone)
                    .PreventOverlapping(nameof(DeactivateAllTradingConditionsJob));
            }
            else if (ConfigurationHelper.DeactivateCronJobSettings.Mode == DeactivateCronJobMode.Expiry)
            {
                // Expiry mode registers two jobs. The hourly notification is not zoned, unlike the
                // daily 14:00 deactivation of expired conditions.
                scheduler.Schedule<NotifyExpiringTradingConditionsJob>()
                    .Hourly()
                    .PreventOverlapping(nameof(NotifyExpiringTradingConditionsJob));

                scheduler.Schedule<DeactivateExpiredTradingConditionsJob>()
                    .DailyAt(14, 0)
                    .Zoned(timeZone)
                    .PreventOverlapping(nameof(DeactivateExpiredTradingConditionsJob));
            }
        })
       .LogScheduledTaskProgress();

        return app;
    }

    /// <summary>
    /// Must run before ConfigureCoravelJob, because the schedules read ConfigurationHelper values.
    /// </summary>
    public static WebApplication InitialConfigurationHelper(this WebApplication app)
    {
        using (var scope = app.Services.CreateScope())
        {
            var services = scope.ServiceProvider;
            var configuration = services.GetRequiredService<IConfiguration>();
            var logger = services.GetRequiredService<ILogger<Program>>();
            // Both the configuration and the logger are resolved from a temporary scope, which is
            // disposed right after Initialize returns.
            ConfigurationHelper.Initialize(configuration, logger);
            return app;
        }
    }

    /// <summary>
    /// Resolving these services forces their construction at startup instead of on first request.
    /// SubscribeTopicEvtavikCliManager is resolved twice, and the second call only returns the same
    /// registration.
    /// </summary>
    public static WebApplication InitialSingletonService(this WebApplication app)
    {
        // The using declaration disposes the scope when the method returns. The calls below only
        // resolve the services and call nothing on them.
        using var scope = app.Services.CreateScope();
        var services = scope.ServiceProvider;

        services.GetRequiredService<SubscribeTopicEvtavikCliManager>();
        services.GetRequiredService<SocketManager>();
        services.GetRequiredService<VAService>();
        services.GetRequiredService<PlaceOrderEvtavikCliManager>();
        services.GetRequiredService<SubscribeTopicEvtavikCliManager>();

        return app;
    }
}
