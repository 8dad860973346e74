namespace PelneNo.Helpers;

/// <summary>
/// The one clock of the service. Now is UTC; TaiwanNow is the same instant in UTC+8, as the
/// e-commerce view stores it.
/// </summary>
public static class DateTimeWrapper
{
    /// <summary>
    /// Source of the current UTC time; tests move it to the day and hour they need.
    /// </summary>
    public static Func<DateTime> UtcNow { get; set; } = () => DateTime.UtcNow;

    public static DateTime Now => UtcNow();

    public static DateTime TaiwanNow => Now.AddHours(8);

    /// <summary>
    /// An unset lower bound leaves the range open at the start.
    /// </summary>
    public static DateTime HandleDatetimeGte(DateTime datetimeGte)
        => datetimeGte == default ? DateTime.MinValue : datetimeGte;

    /// <summary>
    /// An unset upper bound leaves the range open at the end.
    /// </summary>
    public static DateTime HandleDatetimeLte(DateTime datetimeLte)
        => datetimeLte == default ? DateTime.MaxValue : datetimeLte;
}
