/*
 * Schedule settings for a deactivation cron job: Mode picks disabled, daily, weekly, monthly or
 * expiry-days, other fields give day, time or day count; nulls skip Range checks.
 */
using System.ComponentModel.DataAnnotations;

namespace PelneNo.Models.DTO;

public sealed record UpdateDeactivateCronJobSettingsDto
{
    [Range(0, 4, ErrorMessage = "Mode must be 0 (Disable) 1 (Daily) or 2 (Weekly) or 3 (Monthly) or 4 (ExpiryDays).")]
    public int? Mode { get; set; }

    /// <summary>
    /// Monday is 1 and Sunday 7, unlike System.DayOfWeek where Sunday is 0.
    /// </summary>
    [Range(1, 7, ErrorMessage = "DayOfWeek must be between 1 (Monday) and 7 (Sunday).")]
    public int? DayOfWeek { get; set; }

    [Range(1, 31, ErrorMessage = "DayOfMonth must be between 1 ~ 31.")]
    public int? DayOfMonth { get; set; }

    [Range(0, 23, ErrorMessage = "Hour must be between 0 and 23.")]
    public int? Hour { get; set; }

    [Range(0, 59, ErrorMessage = "Minute must be between 0 and 59.")]
    public int? Minute { get; set; }

    [Range(1, 10000, ErrorMessage = "ConditionExpiryDays must be between 1 and 10000.")]
    public int? ConditionExpiryDays { get; set; }
}
