/*
 * Base for factories that convert an external interface between its XML model and its
 * configuration info object. Subclasses supply the two conversions, and the public methods wrap
 * them. Only the XML-to-info direction guards against failure. When that conversion throws, the
 * caller still gets an info object of the right concrete type that carries the name and type but
 * is marked invalid, so one bad entry yields an invalid object instead of an exception.
 */
using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common.ExternalInterfaceFactory
{
    /// <summary>
    /// Base class for external interface factories
    /// </summary>
    public abstract class CommonExternalInterfaceFactoryBase:ICommonExternalInterfaceFactory
    {

        protected internal abstract ExternalInterfaceConfigurationInfo Get(XmlExternalInterface xmlExternalInterface);

        protected internal abstract XmlExternalInterface Get(ExternalInterfaceConfigurationInfo xmlExternalInterface);

        #region Factory Methods

        public ExternalInterfaceConfigurationInfo GetExternalInterfaceConfigurationInfo(XmlExternalInterface xmlExternalInterface)
        {
            try
            {
                return Get(xmlExternalInterface);
            }
            catch
            {
                // Any exception from Get lands here. If the type has no empty configuration, the
                // NotSupportedException thrown below escapes this catch.
                return GetInvalidExternalInterfaceConfiguration(xmlExternalInterface.Type, xmlExternalInterface.Name);
            }
        }

        public XmlExternalInterface GetExternalInterfaceXml(ExternalInterfaceConfigurationInfo interfaceConfigurationInfo)
        {
            // There is no catch here, so exceptions from the subclass, such as malformed XmlConfig
            // text, reach the caller.
            return Get(interfaceConfigurationInfo);
        }

        #endregion

        private ExternalInterfaceConfigurationInfo GetInvalidExternalInterfaceConfiguration(DorsanexExternalInterfaceType type, string name)
        {
            var configurationInfo = GetEmptyConfigurationForType(type);
            configurationInfo.Name = name;
            configurationInfo.Type = type;
            configurationInfo.IsValid = false;
            return configurationInfo;
        }

        private ExternalInterfaceConfigurationInfo GetEmptyConfigurationForType(DorsanexExternalInterfaceType type)
        {
            switch (type)
            {
                case DorsanexExternalInterfaceType.OPCUA:
                    return new OpcUaInterfaceConfigurationInfo();
            }
            throw new NotSupportedException(string.Format("External interface type ({0}) is not supported", type));

        }

    }
}
