/*
 * Internal factory contract that builds a default HttpClientHandler instance.
 */
using System.Net.Http;

namespace DORSANEX.Core.Microservice.Http;

internal interface IHttpClientHandlerFactory
{
    HttpClientHandler BuildDefault();
}
