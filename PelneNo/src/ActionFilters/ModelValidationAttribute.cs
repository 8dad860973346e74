/*
 * When model binding or validation fails, this returns a 400 ProblemDetails response instead of
 * running the action, and it joins every error message into Detail.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace PelneNo.ActionFilters;

public sealed class ModelValidationAttribute : ActionFilterAttribute
{
    public override void OnActionExecuting(ActionExecutingContext context)
    {
        if (!context.ModelState.IsValid)
        {
            // Flattens the errors from every key. For example, two failing fields give a Detail of
            // "A is required,B is too long".
            var errors = context.ModelState.SelectMany(modelState => modelState.Value.Errors.Select(a => a.ErrorMessage)).ToList();
            var problemDetails = new ProblemDetails
            {
                Status = 400,
                Title = "Validation",
                Detail = string.Join(",", errors),
                Type = "https://datatracker.ietf.org/doc/html/rfc7231#section-6.5.1",
                Instance = context.HttpContext.Request.Path,
            };
            // Setting Result short-circuits the action, and the base call below does not clear it.
            context.Result = new BadRequestObjectResult(problemDetails);
            context.HttpContext.Response.ContentType = "application/json";
        }

        base.OnActionExecuting(context);
    }
}
