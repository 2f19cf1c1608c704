using Newtonsoft.Json;
using System.Runtime.Serialization;
using Lanlafen.DORSANEX.Contracts;


namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// The "_discriminator" property carries the concrete type in JSON, so OPC UA models deserialize as
/// their subclass; each subclass needs a KnownType entry here.
/// </summary>
[JsonConverter(typeof(NJsonSchema.NewtonsoftJson.Converters.JsonInheritanceConverter), "_discriminator")]
[KnownType(typeof(OpcUaInterfaceConfigurationModel))]
public class ExternalInterfaceModel : IExternalInterfaceModel
{
    /// <summary>
    /// Interface name
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Collector id
    /// </summary>
    public long ServerId { get; set; }

    /// <summary>
    /// Collector name
    /// </summary>
    public string ServerName { get; set; }


    /// <summary>
    /// Interface type as enum
    /// </summary>
    public DorsanexExternalInterfaceType DorsanexExternalInterfaceType { get; set; }

    /// <summary>
    /// Interface type as string
    /// </summary>
    public string InterfaceType { get; set; }

    /// <summary>
    /// Flag on interface, whether it works
    /// </summary>
    public bool IsRunning { get; set; }

    /// <summary>
    /// Flag on interface, whether it correct
    /// </summary>
    public bool IsValid { get; set; }

    /// <summary>
    ///  Flag on interface, whether it enabled
    /// </summary>
    public bool Enabled { get; set; }


    /// <summary>
    /// Copies a collector's interface record for display; ServerId is not set here and stays 0
    /// until the caller assigns it.
    /// </summary>
    public ExternalInterfaceModel(string serverName, ExternalInterfaceConfigurationInfo interfaceConfigurationInfo)
    {
        ServerName = serverName;
        Name = interfaceConfigurationInfo.Name;
        DorsanexExternalInterfaceType = interfaceConfigurationInfo.Type;
        InterfaceType = interfaceConfigurationInfo.Type.ToString();
        IsValid = interfaceConfigurationInfo.IsValid;
        Enabled = interfaceConfigurationInfo.Enabled;
        IsRunning = interfaceConfigurationInfo.IsRunning;
    }

    /// <summary>
    /// Parameterless constructor is needed for JSON deserialization.
    /// </summary>
    public ExternalInterfaceModel()
    {
    }

    /// <summary>
    /// Returns external interface configuration info
    /// </summary>
    /// <returns></returns>
    public virtual ExternalInterfaceConfigurationInfo Map()
    {
        // Only name, type and enabled flag go back; running, valid and server fields are status
        // shown to the client and are never written back.
        return new ExternalInterfaceConfigurationInfo
        {
            Name = Name,
            Type = DorsanexExternalInterfaceType,
            Enabled = Enabled
        };
    }
}
