/*
 * Picks the model class for a configuration object by its runtime type: OPC UA info becomes an
 * OpcUaInterfaceConfigurationModel, and any other info becomes a plain ExternalInterfaceModel.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;


public static class ExternalInterfaceModelFactory
{
    public static ExternalInterfaceModel Map(this ExternalInterfaceConfigurationInfo interfaceConfigurationInfo, string serverName)
    {
        return interfaceConfigurationInfo switch
        {
            OpcUaInterfaceConfigurationInfo opcUaInfo => new OpcUaInterfaceConfigurationModel(serverName, opcUaInfo),
            _ => new ExternalInterfaceModel(serverName, interfaceConfigurationInfo)
        };
    }
}
