/*
 * Contract for converting one external interface between its XML form and its configuration info;
 * the provider hands out implementations keyed by interface type.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common.ExternalInterfaceFactory
{
    public interface ICommonExternalInterfaceFactory
    {
        ExternalInterfaceConfigurationInfo GetExternalInterfaceConfigurationInfo(XmlExternalInterface xmlExternalInterface);
        XmlExternalInterface GetExternalInterfaceXml(ExternalInterfaceConfigurationInfo interfaceConfigurationInfo);
    }
}
