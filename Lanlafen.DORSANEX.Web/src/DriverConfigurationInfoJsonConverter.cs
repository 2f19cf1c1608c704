using System;
using NJsonSchema.NewtonsoftJson.Converters;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Web
{
    /// <summary>
    /// Writes and reads the driver configurations in SignalR payloads with the "discriminator" property
    /// naming the concrete driver type (the KnownType list of DriverConfigurationInfo).
    /// </summary>
    public class DriverConfigurationInfoJsonConverter : JsonInheritanceConverter
    {
        public DriverConfigurationInfoJsonConverter()
            : base(typeof(DriverConfigurationInfo))
        {
        }

        public override bool CanConvert(Type objectType)
        {
            return typeof(DriverConfigurationInfo).IsAssignableFrom(objectType);
        }
    }
}
