/*
 * Holds process-wide settings read once from IConfiguration. Initialize must run before any
 * property is read, because until then every property keeps its default of null, 0 or false.
 * Initialize throws ArgumentException when a required string is missing or an order limit is 0. It
 * then builds the deactivation schedule and notification settings and logs a summary. The
 * IConfiguration passed in is kept in Config for later lookups.
 */
using PelneNo.Models.PO;
using System.Text;

namespace PelneNo.Configurations;

public static class ConfigurationHelper
{
    public static IConfiguration Config { get; private set; }

    public static string EvtavikOriginServerIp { get; private set; }

    public static int MaxOrderMultiplier { get; private set; }

    public static int MinOrderMultiplier { get; private set; }

    public static int MaxDailyOrderLimit { get; private set; }

    public static DeactivateCronJobSettings DeactivateCronJobSettings { get; private set; }

    public static NotifyConfig NotifyConfig { get; private set; }

    public static bool IsDaylightSaving { get; private set; }

    public static void Initialize(IConfiguration configuration, ILogger logger)
    {
        Config = configuration;

        // GetValue returns null for an absent key, so a missing entry fails at startup rather than
        // on first use.
        EvtavikOriginServerIp = configuration.GetValue<string>("EvtavikOriginServerIp") ?? throw new ArgumentException("未設定 EvtavikOriginServerIp");

        MaxOrderMultiplier = configuration.GetValue<int>("ClientOrderSettings:MaxOrderMultiplier");
        MinOrderMultiplier = configuration.GetValue<int>("ClientOrderSettings:MinOrderMultiplier");
        MaxDailyOrderLimit = configuration.GetValue<int>("ClientOrderSettings:MaxDailyOrderLimit");

        // GetValue<int> also yields 0 for a missing or empty key, so this single check rejects
        // absent limits as well as explicit zeros.
        if (MaxOrderMultiplier == 0 || MinOrderMultiplier == 0 || MaxDailyOrderLimit == 0)
        {
            throw new ArgumentException("請確認客戶下單限制設定值不可為0");
        }

        DeactivateCronJobSettings = new DeactivateCronJobSettings(configuration.GetSection("ClientOrderSettings:DeactivateCronJob"));

        NotifyConfig = new NotifyConfig()
        {
            ServerIp = configuration.GetValue<string>("Notify:ServerIp") ?? throw new ArgumentException("未設定 Notify:ServerIp"),
            ApiKey = configuration.GetValue<string>("Notify:ApiKey") ?? throw new ArgumentException("未設定 Notify:ApiKey"),
            ProductGuid = configuration.GetValue<string>("Notify:ProductGuid") ?? throw new ArgumentException("未設定 Notify:ProductGuid"),
        };

        IsDaylightSaving = configuration.GetValue<bool>("IsDaylightSaving");

        // The summary is passed as a template argument, so braces inside configured values are not
        // parsed as placeholders.
        logger.LogInformation("{Message}", GenerateLogMessage());
    }

    private static string GenerateLogMessage()
    {
        var sb = new StringBuilder()
                .AppendLine("讀取Appsettings.json...")
                .AppendLine($"服務IP: {EvtavikOriginServerIp}")
                .AppendLine($"是否為日光節約時間: {IsDaylightSaving}")
                .AppendLine($"客戶下單倍數限制: {MinOrderMultiplier} ~ {MaxOrderMultiplier}")
                .AppendLine($"當日最大下單筆數限制: {MaxDailyOrderLimit}");

        // An unrecognised mode throws here, which makes Initialize fail after the properties above
        // were already assigned.
        string mode = DeactivateCronJobSettings.Mode switch
        {
            DeactivateCronJobMode.Never => "永不",
            DeactivateCronJobMode.Daily => "每日",
            DeactivateCronJobMode.Weekly => $"每週星期{DeactivateCronJobSettings.DayOfWeek}",
            DeactivateCronJobMode.Monthly => $"每月{DeactivateCronJobSettings.DayOfMonth}號",
            DeactivateCronJobMode.Expiry => $"條件單有效天數 {DeactivateCronJobSettings.ConditionExpiryDays}天",
            _ => throw new ArgumentException("Invalid deactivate cron job mode"),
        };

        sb.AppendLine($"重置頻率: {mode}");

        // Only Daily, Weekly and Monthly run at a clock time. For example, Hour 3 and Minute 5 log
        // as 03:05.
        if (DeactivateCronJobSettings.Mode != DeactivateCronJobMode.Never && DeactivateCronJobSettings.Mode != DeactivateCronJobMode.Expiry)
        {
            string time = $"{DeactivateCronJobSettings.Hour:D2}:{DeactivateCronJobSettings.Minute:D2}";
            sb.AppendLine($"重置時間: {time}");
        }

        return sb.ToString();
    }
}
