/*
 * Extends the shared interface settings with OPC UA application identity, endpoint addresses, raw
 * XML configuration, a certificate and security policies. It also acts as a certificate container
 * whose certificate lives in the CertificateInfo property.
 */
namespace Lanlafen.DORSANEX.Contracts
{
    using System.Runtime.Serialization;
    using Lanlafen.DORSANEX.Contracts.Interfaces.Certificate;

    [System.Serializable]
    [DataContract]
    public class OpcUaInterfaceConfigurationInfo : ExternalInterfaceConfigurationInfo, IUpgradableInterface<OpcUaInterfaceConfigurationInfo>, ICertificateContainer
    {
        #region OpcUa configuration properties

        [DataMember]
        public string ApplicationName { get; set; }

        [DataMember]
        public string ApplicationUri { get; set; }

        [DataMember]
        public string[] BaseAddresses { get; set; }

        [DataMember]
        public string ProductUri { get; set; }

        [DataMember]
        public string ApplicationType { get; set; }

        [DataMember]
        public string XmlConfig { get; set; }

        [DataMember]
        public CertificateInfo CertificateInfo { get; set; }

        #endregion

        [DataMember]
        public SecurityPolicy[] SecurityPolicies { get; set; }

        /// <summary>
        /// Copies the certificate and policy array references first, then the base copies Name,
        /// Enabled and Type. ApplicationName, the addresses, both URIs, ApplicationType and
        /// XmlConfig stay unchanged.
        /// </summary>
        public void Upgrade(OpcUaInterfaceConfigurationInfo newСonfigurationInfo)
        {
            CertificateInfo = newСonfigurationInfo.CertificateInfo;

            SecurityPolicies = newСonfigurationInfo .SecurityPolicies;
            base.Upgrade(newСonfigurationInfo);
        }

        public CertificateInfo GetCertificateInfo() => CertificateInfo;

        /// <summary>
        /// Stores the certificate synchronously and returns an already completed task; the
        /// cancellation token is not consulted.
        /// </summary>
        public System.Threading.Tasks.Task SetCertificateInfoAsync(CertificateInfo certificate, System.Threading.CancellationToken cancellationToken)
        {
            CertificateInfo = certificate;
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
