/*
 * Runs the rest of the pipeline first. If the response ended with status 403 and nothing has been
 * sent yet, it writes a Problem Details JSON body with a fixed title and detail and the request
 * path as Instance. UseCustomForbiddenResponse registers the middleware.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace PelneNo.Middlewares
{
    /// <summary>
    /// 當 API 授權失敗時攔截回應並重寫為 Problem Details JSON
    /// </summary>
    public class CustomForbiddenMiddleware
    {
        private readonly RequestDelegate _next;
        private readonly JsonSerializerOptions _jsonOptions;

        public CustomForbiddenMiddleware(RequestDelegate next)
        {
            _next = next;
            // Camel case gives field names such as title and detail, and the relaxed encoder
            // writes the Chinese text as is instead of escaping it.
            _jsonOptions = new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
            };
        }

        public async Task Invoke(HttpContext context)
        {
            // 呼叫下一個中介軟體和控制器
            await _next(context);

            // 如果 403 且尚未寫入過任何 response
            if (context.Response.StatusCode == StatusCodes.Status403Forbidden
                && !context.Response.HasStarted)
            {
                // HasStarted rules out a response whose headers were already sent. The content
                // type and body are written only when both checks pass.
                context.Response.ContentType = "application/json; charset=utf-8";

                var problem = new ProblemDetails
                {
                    Status = StatusCodes.Status403Forbidden,
                    Title = "無足夠權限使用此資源",
                    Detail = "無足夠權限使用此資源",
                    Type = "https://datatracker.ietf.org/doc/html/rfc7231#section-6.5.3",
                    Instance = context.Request.Path
                };

                var json = JsonSerializer.Serialize(problem, _jsonOptions);
                await context.Response.WriteAsync(json);
            }
        }
    }

    public static class CustomForbiddenResponseExtensions
    {
        /// <summary>
        /// The middleware sees only 403 responses produced by components registered after it in the
        /// pipeline.
        /// </summary>
        public static IApplicationBuilder UseCustomForbiddenResponse(this IApplicationBuilder builder)
            => builder.UseMiddleware<CustomForbiddenMiddleware>();
    }
}
