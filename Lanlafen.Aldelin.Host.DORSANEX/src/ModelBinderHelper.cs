/*
 * Helpers for custom model binders that read the whole request body as JSON with Newtonsoft.Json
 * and report the result as a successful binding. FromBodyAsync chains the two steps, and the other
 * methods can be used separately.
 */
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Newtonsoft.Json;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class ModelBinderHelper
{
    public static Task FromBodyAsync<T>(ModelBindingContext bindingContext)
    {
        var deserializeObject = GetDeserializeFromBody<T>(bindingContext);
        return ApplyBindingContextAsync(bindingContext, deserializeObject);
    }

    public static Task ApplyBindingContextAsync<T>(ModelBindingContext bindingContext, T deserializeObject)
    {
        // Marks the binding successful even when the value is null.
        bindingContext.Result = ModelBindingResult.Success(deserializeObject);
        return Task.CompletedTask;
    }

    public static T GetDeserializeFromBody<T>(ModelBindingContext bindingContext)
    {
        var requestContent = GetBody(bindingContext.HttpContext.Request);
        return JsonConvert.DeserializeObject<T>(requestContent);
    }


    private static string GetBody(HttpRequest request)
    {
        // Reads the body from its current position to the end as one string.
        using (var reader = new StreamReader(request.Body))
        {
            var content = reader.ReadToEnd();
            return content;
        }
    }
}
