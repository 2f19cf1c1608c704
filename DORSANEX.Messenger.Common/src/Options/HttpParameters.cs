/*
 * Enums for HTTP SMS settings: request method, how credentials are passed, and the body encoding.
 * Undefined and None come first, so they are the values of unset fields.
 */
namespace DORSANEX.Messenger.Common.Options
{
    public enum HttpMethod
    {
        Undefined,
        Get,
        Post       
    }

    public enum Authorization
    {
        None,
        Basic,
        UrlParams
    }

    public enum BodyContentType
    { 
        Undefined,
        FormUrlEncoded,
        Json
    }
}
