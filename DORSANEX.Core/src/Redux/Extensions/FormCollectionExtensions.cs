namespace DORSANEX.Core.Redux.Extensions;

using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

public static class FormCollectionExtensions
{
    /// <summary>
    /// Reads a form posted field by field as an object of T: each field names a property (in any
    /// case); a field holding a JSON object or array fills a nested object or collection, any other
    /// field is taken as text and converted to the property's type.
    /// </summary>
    public static T ToObject<T>(this IFormCollection form)
    {
        var json = new JObject();
        foreach (var (key, value) in form)
        {
            var text = value.ToString();
            var trimmed = text.TrimStart();
            json[key] = trimmed.StartsWith('{') || trimmed.StartsWith('[') ? JToken.Parse(text) : new JValue(text);
        }

        return json.ToObject<T>();
    }
}
