/*
 * Base for the API controllers, giving them JSON output, the ModelValidation filter and one shared
 * mapping from domain Error values to problem-details responses.
 */
using System.Net.Mime;
using FuturesAI.SharedKernel;
using PelneNo.ActionFilters;
using Microsoft.AspNetCore.Mvc;

namespace PelneNo.Controllers;

[ApiController]
[Produces(MediaTypeNames.Application.Json)]
[ModelValidation]
public abstract class Endpoint : ControllerBase
{
    protected virtual ActionResult HandleFailure(IEnumerable<Error> errors)
    {
        // Validation errors take priority: for [NotFound, Validation] the Validation error is
        // reported. An empty sequence makes First throw.
        var firstError = errors.Any(error => error.Type == ErrorType.Validation) ?
            errors.First(error => error.Type == ErrorType.Validation) :
            errors.First();

        return HandleFailure(firstError);
    }

    protected virtual ActionResult HandleFailure(Error error)
        => Problem(error.Message, statusCode: error.StatusCode(), title: error.Code, type: error.ErrorTypeUrl());
}
