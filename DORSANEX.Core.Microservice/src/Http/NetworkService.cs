/*
 * Network helpers for requests. It turns a connection's remote IP into an IPv4 string, or into the
 * word localhost for loopback. It reads the response reason phrase, with a fixed fallback text. It
 * also throws when an active TCP listener already holds the port of a given URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using DORSANEX.Core.Microservice.Exceptions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;

namespace DORSANEX.Core.Microservice.Http
{
    public class NetworkService : INetworkService
    {
        private static readonly HashSet<string> localhostIp = new HashSet<string>(new[] { "0.0.0.1", "127.0.0.1" });

        private static string localhost = @"localhost";

        public const string UnknownRequestReason = "Unknown request reason";

        public string ExtractSourceAddress(HttpContext httpContext)
        {
            if (httpContext is null)
            {
                throw new ArgumentNullException(nameof(httpContext));
            }

            var sourceAddress = httpContext.Connection.RemoteIpAddress.MapToIPv4().ToString();
            if (!localhostIp.Contains(sourceAddress))
            {
                return sourceAddress;
            }

            return localhost;
        }

        public string GetRequestReason(HttpContext httpContext)
        {
            if (httpContext is null)
            {
                throw new ArgumentNullException(nameof(httpContext));
            }
            var features = httpContext.Features;
            var reasonPhraseFeature = features?.Get<IHttpResponseFeature>();
            var requestReason = reasonPhraseFeature?.ReasonPhrase;
            // A null feature collection, a missing response feature or a null phrase all give
            // UnknownRequestReason.
            return requestReason ?? UnknownRequestReason;
        }

        public void EnsurePortIsNotInUse(string host)
        {
            if (string.IsNullOrEmpty(host))
            {
                throw new ArgumentNullException(nameof(host), "Unable to get url configuration");
            }
            
            var uri = new Uri(host);
            var port = uri.Port;

            var ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            // Получаем TCP-слушатели
            var tcpEndPoints = ipGlobalProperties.GetActiveTcpListeners();
            // Only listening TCP endpoints are checked, on any local address, and the first match
            // goes into the exception.
            var takedPortListener = tcpEndPoints.FirstOrDefault(x => x.Port == port);
            if (takedPortListener != null)
            {
                throw new PortIsInUseException(takedPortListener);
            }
        }

    }
}
