/*
 * Builds a new default HttpClientHandler on each call, with its cookie container turned off and
 * the process's default credentials sent.
 */
using System.Net.Http;

namespace DORSANEX.Core.Microservice.Http
{
    internal class HttpClientHandlerFactory : IHttpClientHandlerFactory
    {
        public HttpClientHandler BuildDefault()
        {
            return new HttpClientHandler
            {
                UseCookies = false,
                UseDefaultCredentials = true
            };
        }
    }
}
