/*
 * Returns the fixed locale "ru" for every request, ignoring the context.
 */
using Microsoft.AspNetCore.Http;

namespace DORSANEX.ToolManagement;

public class LocaleProvider
{
    public string GetLocale(HttpContext httpContext)
    {
        return "ru";
    }
}
