/*
 * Lets an action run only when the caller's remote IP falls inside one of the semicolon-separated
 * ranges in the safelist string. A request with no remote address, or with an address that matches
 * no range, gets a 403 result and a warning log, and the action does not run.
 */
using System.Net;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace PelneNo.ActionFilters;

public class IpAddressFilterAttribute(string safelist, ILogger logger) : ActionFilterAttribute
{
    private readonly ILogger _logger = logger;
    private readonly string _safelist = safelist;

    public override void OnActionExecuting(ActionExecutingContext context)
    {
        IPAddress? ip = context.HttpContext.Connection.RemoteIpAddress;
        if (ip == null)
        {
            _logger.LogWarning("Can't retrive client IP info from httpContext");
            context.Result = new StatusCodeResult(403);
            return;
        }

        var ipRanges = _safelist.Split(';');

        bool forbidden = true;

        if (ip.IsIPv4MappedToIPv6)
        {
            ip = ip.MapToIPv4();
        }

        foreach (var value in ipRanges)
        {
            var range = NetTools.IPAddressRange.Parse(value);

            if (range.Contains(ip))
            {
                forbidden = false;
                break;
            }
        }

        if (forbidden)
        {
            _logger.LogWarning("Forbidden Request from IP: {RemoteIp}", ip);
            context.Result = new StatusCodeResult(403);
            return;
        }

        base.OnActionExecuting(context);
    }
}
