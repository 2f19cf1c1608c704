/*
 * WCF service contract for listing, installing, enabling or disabling and upgrading external
 * interfaces, and for querying their security policies. Every operation exchanges the
 * data-contract types above.
 */
using System.ServiceModel;

namespace Lanlafen.DORSANEX.Contracts
{
    [LogService]
    [ServiceContract]    
    public interface IExternalInterfaceService
    {
        [OperationContract]
        ExternalInterfaceConfigurationInfo[] GetExternalInterfaces();       

        [OperationContract]
        bool InstallExternalInterface(ExternalInterfaceConfigurationInfo externalInterfaceConfigurationInfo);

        [OperationContract]
        SecurityPolicy[] GetAvailableSecurityPolicies(DorsanexExternalInterfaceType interfaceType, bool certificateRequired);

        /// <summary>
        /// Identifies the interface by its kind rather than by name, and returns a configuration
        /// object.
        /// </summary>
        [OperationContract]
        ExternalInterfaceConfigurationInfo ChangeExternalInterfaceEnableState(DorsanexExternalInterfaceType interfaceType, bool enabled);

        [OperationContract]
        void UpgradeExternalInterface(DorsanexExternalInterfaceType interfaceType, ExternalInterfaceConfigurationInfo externalInterfaceConfigurationInfo);
    }
}
