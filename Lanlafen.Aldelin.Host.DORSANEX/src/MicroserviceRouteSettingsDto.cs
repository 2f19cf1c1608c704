/*
 * A route DTO that nests the whole parent MicroserviceSettingsDto instead of the parent id used by
 * the view and input models. So code that reads it can reach the parent's host and port directly.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MicroserviceRouteSettingsDto : IIdContainer
    {
        public long Id { get; set; }

        public string OutgoingRoute { get; set; }

        public string IncomingRoute { get; set; }

        public MicroserviceSettingsDto ParentSettings { get; set; }

        public bool IsSocket { get; set; }

        public MicroserviceHttpMethod HttpMethods { get; set; }
    }
}
