/*
 * Request body for changing a client's order limits and deactivation schedule; every field is
 * nullable, and each Range check applies only when a value is supplied, because RangeAttribute
 * treats null as valid.
 */
using System.ComponentModel.DataAnnotations;

namespace PelneNo.Models.DTO;

public sealed record UpdateClientOrderSettingsDto
{
    [Range(1, 499, ErrorMessage = "MaxOrderMultiplier must be a positive integer greater than 0.")]
    public int? MaxOrderMultiplier { get; set; }

    [Range(-499, -1, ErrorMessage = "MinOrderMultiplier must be a negative integer less than 0.")]
    public int? MinOrderMultiplier { get; set; }

    [Range(1, 99999, ErrorMessage = "MaxDailyOrderLimit must be a positive integer greater than 0.")]
    public int? MaxDailyOrderLimit { get; set; }

    public UpdateDeactivateCronJobSettingsDto? DeactivateCronJobSettings { get; set; }
}
