/*
 * Models an OPC UA external interface by adding application, address, certificate and
 * security-policy fields to the shared interface model. The constructor fills the shared fields
 * through the base constructor, then copies the OPC UA fields from the contract object. Map turns
 * the model back into a new OpcUaInterfaceConfigurationInfo, which the caller receives as the base
 * contract type.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;


public class OpcUaInterfaceConfigurationModel : ExternalInterfaceModel, ICertificateContainerModel
{
    /// <summary>
    /// Application type
    /// </summary>
    public string ApplicationType { get; set; }

    /// <summary>
    /// Application name from certificate
    /// </summary>
    public string ApplicationName { get; set; }

    /// <summary>
    /// Application uri from certificate
    /// </summary>
    public string ApplicationUri { get; set; }

    /// <summary>
    /// Certificate product uri
    /// </summary>
    public string ProductUri { get; set; }

    /// <summary>
    /// Addresses for listening of OPC UA server
    /// </summary>
    public string[] BaseAddresses { get; set; }

    /// <summary>
    /// Certificate info
    /// </summary>
    public CertificateInfo CertificateInfo { get; set; }

    /// <summary>
    /// Xml config content
    /// </summary>
    public string XmlConfig { get; }

    public SecurityPolicy[] SecurityPolicies { get; set; }

    public OpcUaInterfaceConfigurationModel(string serverName, OpcUaInterfaceConfigurationInfo interfaceConfigurationInfo)
        : base(serverName, interfaceConfigurationInfo)
    {
        ApplicationName = interfaceConfigurationInfo.ApplicationName;
        ApplicationUri = interfaceConfigurationInfo.ApplicationUri;
        BaseAddresses = interfaceConfigurationInfo.BaseAddresses;
        ProductUri = interfaceConfigurationInfo.ProductUri;
        ApplicationType = interfaceConfigurationInfo.ApplicationType;
        // XmlConfig has no setter, so it can be assigned only here, and objects built with the
        // parameterless constructor keep it null.
        XmlConfig = interfaceConfigurationInfo.XmlConfig;
        SecurityPolicies = interfaceConfigurationInfo.SecurityPolicies;
        CertificateInfo = interfaceConfigurationInfo.CertificateInfo;
    }

    /// <summary>
    /// Leaves every property at its default, for code that creates the object first and sets its
    /// properties afterwards.
    /// </summary>
    public OpcUaInterfaceConfigurationModel()
    {
    }

    /// <summary>
    /// Copies Name, type, Enabled and the OPC UA fields except XmlConfig, while IsRunning, IsValid,
    /// ServerId and ServerName are not carried into the result.
    /// </summary>
    public override ExternalInterfaceConfigurationInfo Map()
    {
        return new OpcUaInterfaceConfigurationInfo
        {
            Name = Name,
            Type = DorsanexExternalInterfaceType,
            Enabled = Enabled,
            ApplicationType = ApplicationType,
            ApplicationName = ApplicationName,
            ApplicationUri = ApplicationUri,
            ProductUri = ProductUri,
            BaseAddresses = BaseAddresses,
            CertificateInfo = CertificateInfo,
            SecurityPolicies = SecurityPolicies
        };
    }
}
