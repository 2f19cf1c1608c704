/*
 * Event data for a configuration change tied to one external interface. It adds the interface
 * type, fixed when the object is constructed, to the change kind that the base class carries.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common
{
    public class ExernalInterfaceConfigurationChangedEventArgs : ConfigurationChangedEventArgs
    {
        public DorsanexExternalInterfaceType ExternalInterfaceType
        {
            get;
            private set;
        }

        public ExernalInterfaceConfigurationChangedEventArgs(ConfigurationChangedType changeType, DorsanexExternalInterfaceType interfaceType) :
            base(changeType)
        {
            ExternalInterfaceType = interfaceType;
        }

    }

    
}
