/*
 * A detached copy of a microservice's settings. It turns into a URI built from scheme, host and
 * port, and into an ApplicationDescriptor for the application registry. ToString joins the
 * optional name with the braced URI for logs and messages. AsUri and ToString both build the URI,
 * so an invalid scheme or host makes them throw.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MicroserviceSettingsDto : IIdContainer
    {
        public long Id { get; set; }

        public string Version { get; set; }

        public Guid Guid { get; set; }

        public string Host { get; set; }

        public int Port { get; set; }

        public string Scheme { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public DateTimeOffset LastSynchronizationTime { get; set; }

        public MicroserviceSynchronizationState SynchronizationState { get; set; }

        public Uri AsUri()
        {
            var uriBuilder = new UriBuilder(Scheme, Host, Port);
            return uriBuilder.Uri;
        }

        /// <summary>
        /// ApplicationType is always "DORSANEX Microservice".
        /// </summary>
        public ApplicationDescriptor AsApplicationDescriptor()
        {
            // DisplayName fills the description and Name fills the application name, so the two
            // are not swapped.
            return new ApplicationDescriptor
            {
                ApplicationId = Id,
                ApplicationGuid = Guid,
                ApplicationDescription = DisplayName,
                ApplicationName = Name,
                ApplicationType = "DORSANEX Microservice"
            };
        }

        
        public override string ToString()
        {
            var result = new StringBuilder();
            if (!string.IsNullOrEmpty(Name))
            {
                result.Append(Name).Append(": ");
            }

            result.Append($"{{{AsUri()}}}");

            return result.ToString();
        }
    }
}
