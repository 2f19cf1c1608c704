/*
 * Blocks an MVC action or controller when the license manager taken from the request's services
 * reports no valid license, answering 403 with a message object; otherwise the request goes on
 * unchanged.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.DORSANEX.LicenseManagement;

namespace DORSANEX.Core.Microservice;

public class LicenseRequiredAttribute : Attribute, IAsyncAuthorizationFilter
{
    public Task OnAuthorizationAsync(AuthorizationFilterContext context)
    {
        var licenseManager = context.HttpContext.RequestServices.GetRequiredService<ILicenseManager>();

        if (!licenseManager.LicenseIsValid) {
            // Setting Result here ends the request before the action runs.
            context.Result = new ObjectResult(new { Message = "This method is not accessible without valid license" }) { StatusCode = StatusCodes.Status403Forbidden };
        }

        return Task.CompletedTask;
    }
}
