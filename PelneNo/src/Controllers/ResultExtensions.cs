/*
 * Adds a Match helper that turns a Result into an ActionResult through one of two callbacks.
 */
using FuturesAI.SharedKernel.Monads;
using Microsoft.AspNetCore.Mvc;

namespace PelneNo.Controllers;

public static class ResultExtensions
{
    public static ActionResult Match<TValue>(this Result<TValue> result, Func<TValue,ActionResult> onSuccess,
        Func<FuturesAI.SharedKernel.Error,ActionResult> onFailure)
    {
        // Only the chosen callback runs.
        return result.IsSuccess ? onSuccess(result.Value) : onFailure(result.Error);
    }
}
