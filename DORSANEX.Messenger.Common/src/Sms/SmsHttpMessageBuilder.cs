/*
 * Builds a configurable HTTP request for an SMS gateway from HttpOptions. BuildHttpRequest picks
 * the method, takes its URL from BuildUrl and its body from BuildContent, then adds a Basic header
 * when that authentication is chosen. Only GET and POST are supported. GET carries everything in
 * the query string with no body, while POST carries recipient, text and signature in a form or
 * JSON body. Credentials go either in the Authorization header or in the query, depending on
 * options.Authorization.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using DORSANEX.Messenger.Common.Options;
using HttpMethod = DORSANEX.Messenger.Common.Options.HttpMethod;

namespace DORSANEX.Messenger.Common.Sms
{
    public static class SmsHttpMessageBuilder
    {
        /// <summary>
        /// For GET, all parameters go into the query string; for every other method the configured
        /// URL is used as is, except that UrlParams authentication puts user and password in the query.
        /// </summary>
        public static Uri BuildUrl(HttpOptions options, string to, string message)
        {
            if (options.HttpMethod != HttpMethod.Get)
            {
                if (options.Authorization != Authorization.UrlParams)
                    return new Uri(options.Url);
                // A relative reference that starts with '?' keeps the configured URL's path and
                // replaces whatever query it had. Escaping turns a user such as "a b" into
                // user=a%20b.
                return new Uri(new Uri(options.Url), $"?{options.UserParameterName}={Uri.EscapeDataString(options.User ?? string.Empty)}&{options.PasswordParameterName}={Uri.EscapeDataString(options.Password.Value ?? string.Empty)}");
            }

            var url = options.Url;
            // Recipient and message are escaped and null becomes empty; the signature, user and
            // password below are escaped the same way.
            var queryParams = new StringBuilder($"?{options.ToParameterName}={Uri.EscapeDataString(to ?? string.Empty)}&{options.MessageParameterName}={Uri.EscapeDataString(message ?? string.Empty)}");
            // The signature pair is added only when a parameter name is configured. An empty or
            // null signature value still adds "name=".
            if (!string.IsNullOrEmpty(options.SignatureParameterName))
            {
                queryParams.Append($"&{options.SignatureParameterName}={Uri.EscapeDataString(options.HttpSignature ?? string.Empty)}");
            }
            if (options.Authorization == Authorization.UrlParams)
            {
                queryParams.Append($"&{options.UserParameterName}={Uri.EscapeDataString(options.User ?? string.Empty)}");
                queryParams.Append($"&{options.PasswordParameterName}={Uri.EscapeDataString(options.Password.Value ?? string.Empty)}");
            }

            // As in the non-GET branch, this replaces any query already present in the configured
            // URL.
            return new Uri(new Uri(url), queryParams.ToString());
        }

        /// <summary>
        /// Returns null for GET and a body for POST. It throws for any other method, and for a POST
        /// whose body type matches neither case.
        /// </summary>
        public static HttpContent? BuildContent(HttpOptions options, string to, string message)
        {
            if (options.HttpMethod == HttpMethod.Get)
            {
                return null;
            }

            if (options.HttpMethod == HttpMethod.Post)
            {
                switch (options.BodyContentType)
                {
                    case BodyContentType.FormUrlEncoded:
                        return new FormUrlEncodedContent(new []
                        {
                            KeyValuePair.Create(options.ToParameterName, to),
                            KeyValuePair.Create(options.MessageParameterName, message),
                            KeyValuePair.Create(options.SignatureParameterName, options.HttpSignature)
                        });
                    case BodyContentType.Json:
                        // ExpandoObject lets the JSON keys come from the options, so it serializes
                        // as an object such as {"to":"79161234567","text":"Hi"}. If two configured
                        // names are equal, the later assignment wins.
                        IDictionary<string, object?> obj = new System.Dynamic.ExpandoObject();
                        obj[options.ToParameterName] = to;
                        obj[options.MessageParameterName] = message;
                        if (!string.IsNullOrEmpty(options.SignatureParameterName))
                        {
                            obj[options.SignatureParameterName] = options.HttpSignature;
                        }
                        return JsonContent.Create(obj);
                }
            }

            // Reached for a POST whose BodyContentType is neither FormUrlEncoded nor Json, and for
            // any method other than GET or POST.
            throw new NotSupportedException($"HttpMethod {options.HttpMethod} is not supported");
        }
        
        public static HttpRequestMessage BuildHttpRequest(HttpOptions options, string to, string message)
        {
            // Initializers run in order, so a method other than GET or POST throws here before
            // BuildUrl or BuildContent runs.
            var request = new HttpRequestMessage
            {
                Method = options.HttpMethod switch
                {
                    HttpMethod.Get => System.Net.Http.HttpMethod.Get,
                    HttpMethod.Post => System.Net.Http.HttpMethod.Post,
                    _ => throw new NotSupportedException($"HttpMethod {options.HttpMethod} is not supported")
                },
                RequestUri = BuildUrl(options, to, message),
                Content = BuildContent(options, to, message)
            };

            // Header credentials use the same user:password Base64 form as the MTS sender and are
            // not URL-escaped. UrlParams mode adds no header, because its credentials are already
            // in the query.
            if (options.Authorization == Authorization.Basic)
            {
                var basicCredentialHash = Convert.ToBase64String(
                    Encoding.UTF8.GetBytes($"{options.User}:{options.Password.Value}"));
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", basicCredentialHash);
            }

            return request;
        }
    }
}
