/*
 * Stores client order-following settings as key/value rows whose keys share a common prefix.
 * Reading loads every row under that prefix into a dictionary and parses each known key as an
 * integer, using a built-in default when the key is absent. Updating writes each non-null field of
 * the request as its own row, saving after each one. It then logs the request and reads the
 * settings back, so the caller gets the stored values with defaults filled in.
 */
using FuturesAI.SharedKernel.Monads;
using PelneNo.Models.DTO;
using PelneNo.Models.PO;
using PelneNo.UoW;
using Microsoft.EntityFrameworkCore;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace PelneNo.Services
{
    public sealed class AppSettingService(ILogger<AppSettingService> _logger, UnitOfWork _unitOfWork)
    {
        private static readonly string CLIENT_ORDER_SETTINGS_PREFIX = "ClientOrderSettings";
        /// <summary>
        /// The cron-job prefix starts with the client prefix, so the single StartsWith query below
        /// loads both groups of keys.
        /// </summary>
        private static readonly string DEACTIVATE_CRON_JOB_PREFIX = "ClientOrderSettings:DeactivateCronJob";
        /// <summary>
        /// Used only to log the update request, and it leaves null properties out of that JSON.
        /// </summary>
        private readonly JsonSerializerOptions _options = new()
        {
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
        };

        /// <summary>
        /// 查詢客戶跟單設定
        /// </summary>
        public async Task<GetClientOrderSettingsDto?> GetClientOrderSettingsAsync()
        {
            // ToDictionaryAsync needs unique keys, and a duplicate Key row makes it throw.
            var appSettings = await _unitOfWork.AppSettingRepository
                .Reads()
                .Where(a => a.Key.StartsWith($"{CLIENT_ORDER_SETTINGS_PREFIX}"))
                .ToDictionaryAsync(a => a.Key, a => a.Value);

            // Each missing key falls back to its default. With no rows at all the result is
            // MaxOrderMultiplier 1, MinOrderMultiplier -1, MaxDailyOrderLimit 1, Mode 1, DayOfWeek
            // 7, DayOfMonth 1, Hour 6, Minute 0 and ConditionExpiryDays 30. A stored value that is
            // not an integer makes int.Parse throw.
            return new GetClientOrderSettingsDto
            {

                MaxOrderMultiplier = int.Parse(appSettings.GetValueOrDefault($"{CLIENT_ORDER_SETTINGS_PREFIX}:MaxOrderMultiplier", "1")),
                MinOrderMultiplier = int.Parse(appSettings.GetValueOrDefault($"{CLIENT_ORDER_SETTINGS_PREFIX}:MinOrderMultiplier", "-1")),
                MaxDailyOrderLimit = int.Parse(appSettings.GetValueOrDefault($"{CLIENT_ORDER_SETTINGS_PREFIX}:MaxDailyOrderLimit", "1")),
                DeactivateCronJobSettings = new GetDeactivateCronJobSettingsDto
                {
                    Mode = int.Parse(appSettings.GetValueOrDefault($"{DEACTIVATE_CRON_JOB_PREFIX}:Mode", "1")),
                    DayOfWeek = int.Parse(appSettings.GetValueOrDefault($"{DEACTIVATE_CRON_JOB_PREFIX}:DayOfWeek", "7")),
                    DayOfMonth = int.Parse(appSettings.GetValueOrDefault($"{DEACTIVATE_CRON_JOB_PREFIX}:DayOfMonth", "1")),
                    Hour = int.Parse(appSettings.GetValueOrDefault($"{DEACTIVATE_CRON_JOB_PREFIX}:Hour", "6")),
                    Minute = int.Parse(appSettings.GetValueOrDefault($"{DEACTIVATE_CRON_JOB_PREFIX}:Minute", "0")),
                    ConditionExpiryDays = int.Parse(appSettings.GetValueOrDefault($"{DEACTIVATE_CRON_JOB_PREFIX}:ConditionExpiryDays", "30")),
                }
            };
        }

        /// <summary>
        /// 更新客戶跟單設定
        /// </summary>
        public async Task<Result<GetClientOrderSettingsDto?>> UpsertClientOrderSettingsAsync(UpdateClientOrderSettingsDto updateClientOrderSettingsDto)
        {
            // The keys here must match the ones read in GetClientOrderSettingsAsync. A null
            // DeactivateCronJobSettings makes all six cron values null.
            var settings = new Dictionary<string, object?>
            {
                { $"{CLIENT_ORDER_SETTINGS_PREFIX}:MaxOrderMultiplier", updateClientOrderSettingsDto.MaxOrderMultiplier },
                { $"{CLIENT_ORDER_SETTINGS_PREFIX}:MinOrderMultiplier", updateClientOrderSettingsDto.MinOrderMultiplier },

                { $"{CLIENT_ORDER_SETTINGS_PREFIX}:MaxDailyOrderLimit", updateClientOrderSettingsDto.MaxDailyOrderLimit},
                { $"{DEACTIVATE_CRON_JOB_PREFIX}:Mode", updateClientOrderSettingsDto.DeactivateCronJobSettings?.Mode },
                { $"{DEACTIVATE_CRON_JOB_PREFIX}:DayOfWeek", updateClientOrderSettingsDto.DeactivateCronJobSettings?.DayOfWeek },
                { $"{DEACTIVATE_CRON_JOB_PREFIX}:DayOfMonth", updateClientOrderSettingsDto.DeactivateCronJobSettings?.DayOfMonth },
                { $"{DEACTIVATE_CRON_JOB_PREFIX}:Hour", updateClientOrderSettingsDto.DeactivateCronJobSettings?.Hour },
                { $"{DEACTIVATE_CRON_JOB_PREFIX}:Minute", updateClientOrderSettingsDto.DeactivateCronJobSettings?.Minute },
                { $"{DEACTIVATE_CRON_JOB_PREFIX}:ConditionExpiryDays", updateClientOrderSettingsDto.DeactivateCronJobSettings?.ConditionExpiryDays },
            };

            foreach (var setting in settings)
            {
                // Null fields are skipped, so their stored rows keep their current values; this
                // allows partial updates.
                if (setting.Value is not null)
                {
                    // Each key is saved on its own. If a later key fails, the keys already written
                    // stay changed.
                    await UpsertAppSettingAsync(setting.Key, setting.Value.ToString()!);
                }
            }

            _logger.LogInformation("客戶跟單設定已變更 {Setting}", JsonSerializer.Serialize(updateClientOrderSettingsDto, _options));

            // Reading the settings back returns what is now stored, with defaults for keys that
            // were never written.
            var appSetting = await GetClientOrderSettingsAsync();

            return appSetting.ToResult();
        }

        /// <summary>
        /// 新增或更新設定
        /// </summary>
        private async Task UpsertAppSettingAsync(string key, string value)
        {
            // A row with the same key has its Value replaced; otherwise a new row is added, so
            // each key keeps at most one row.
            if (await _unitOfWork.AppSettingRepository.Read(a => a.Key == key) is AppSetting appSetting)
            {
                appSetting.Value = value;
            }
            else
            {
                // 如果設置不存在，新增一筆
                _unitOfWork.AppSettingRepository.Add(new AppSetting
                {
                    Key = key,
                    Value = value
                });
            }

            // Saving here, once per key, is what makes every setting persist before the next one
            // is handled.
            await _unitOfWork.SaveChangesAsync();
        }
    }
}
