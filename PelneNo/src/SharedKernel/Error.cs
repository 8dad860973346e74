/*
 * Describes a failure as a code, a message and a kind. Extension methods map the kind to an HTTP
 * status code and to a reference URL for that status.
 */
namespace FuturesAI.SharedKernel;

/// <summary>
/// A failure reported to the caller: Code becomes the problem title, Message its detail and Type
/// its HTTP status.
/// </summary>
public readonly record struct Error(string Code, string Message, ErrorType Type);

public enum ErrorType
{
    /// <summary>
    /// Failure and any value not listed below fall to the default arm of both switches: 500 and its
    /// reference.
    /// </summary>
    Failure,
    Validation,
    Unauthorized,
    NotFound,
    Conflict,
}

public static class ErrorExtensions
{
    /// <summary>
    /// For example, Validation gives 400 and NotFound gives 404.
    /// </summary>
    public static int StatusCode(this Error error) => error.Type switch
    {
        ErrorType.Validation => StatusCodes.Status400BadRequest,
        ErrorType.Unauthorized => StatusCodes.Status401Unauthorized,
        ErrorType.NotFound => StatusCodes.Status404NotFound,
        ErrorType.Conflict => StatusCodes.Status409Conflict,
        _ => StatusCodes.Status500InternalServerError,
    };

    /// <summary>
    /// Each URL pairs with the status chosen above for the same kind.
    /// </summary>
    public static string ErrorTypeUrl(this Error error) => error.Type switch
    {
        ErrorType.Validation => "https://datatracker.ietf.org/doc/html/rfc7231#section-6.5.1",
        ErrorType.Unauthorized => "https://datatracker.ietf.org/doc/html/rfc7235#section-3.1",
        ErrorType.NotFound => "https://datatracker.ietf.org/doc/html/rfc7231#section-6.5.4",
        ErrorType.Conflict => "https://datatracker.ietf.org/doc/html/rfc7231#section-6.5.8",
        _ => "https://datatracker.ietf.org/doc/html/rfc7231#section-6.6.1",
    };
}
