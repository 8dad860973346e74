/*
 * Holds either a value or an Error. Outside this assembly, a result is built only through the
 * ToResult extensions, because the factories are internal.
 */
namespace FuturesAI.SharedKernel.Monads;

/// <summary>
/// Either a value or an error. Value throws on a failure and Error on a success.
/// </summary>
public sealed class Result<T>
{
    private readonly T _value;
    /// <summary>
    /// Null here marks a success; IsSuccess, Value and Error all read it.
    /// </summary>
    private readonly Error? _error;

    private Result(T value, Error? error)
    {
        _value = value;
        _error = error;
    }

    public bool IsSuccess => _error is null;

    public bool IsFailure => !IsSuccess;

    public T Value => IsSuccess ? _value : throw new InvalidOperationException("A failed result has no value.");

    public Error Error => _error ?? throw new InvalidOperationException("A successful result has no error.");

    internal static Result<T> Success(T value) => new(value, null);

    /// <summary>
    /// The value slot holds default on a failure and is never returned, because Value throws first.
    /// </summary>
    internal static Result<T> Failure(Error error) => new(default!, error);
}

public static class ResultExtensions
{
    public static Result<T> ToResult<T>(this T value) => Result<T>.Success(value);

    /// <summary>
    /// T cannot be inferred from an Error argument, so it must be given, as in
    /// error.ToResult&lt;int&gt;().
    /// </summary>
    public static Result<T> ToResult<T>(this Error error) => Result<T>.Failure(error);
}
