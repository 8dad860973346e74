/*
 * Plain int constants instead of an enum, so they compare directly with the integer read from
 * configuration.
 */
namespace PelneNo.Models.PO;

/// <summary>
/// Values of ClientOrderSettings:DeactivateCronJob:Mode.
/// </summary>
public static class DeactivateCronJobMode
{
    public const int Never = 0;
    public const int Daily = 1;
    public const int Weekly = 2;
    public const int Monthly = 3;
    public const int Expiry = 4;
}
