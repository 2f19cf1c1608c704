/*
 * Holds the shared settings and status of one external interface in a data-contract-serializable
 * form. Upgrade lets a newer settings object overwrite the editable values.
 */
namespace Lanlafen.DORSANEX.Contracts
{
    using System.Runtime.Serialization;


    [System.Serializable]
    [DataContract]
    public class ExternalInterfaceConfigurationInfo : IExternalInterfaceConfigurationInfo, IUpgradableInterface<ExternalInterfaceConfigurationInfo>
    {
        #region Attributes 

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool Enabled { get; set; }

        [DataMember]
        public bool IsRunning { get; set; }

        [DataMember]
        public DorsanexExternalInterfaceType Type { get; set; }

        [DataMember]
        public bool IsValid { get; set; }

        #endregion 
        #region IUpgradableInterface<ExternalInterfaceConfigurationInfo> Members

        /// <summary>
        /// Copies only Name, Enabled and Type, so IsRunning and IsValid keep their current values.
        /// A null argument throws NullReferenceException.
        /// </summary>
        public void Upgrade(ExternalInterfaceConfigurationInfo newСonfigurationInfo)
        {
            Name = newСonfigurationInfo.Name;
            Enabled = newСonfigurationInfo.Enabled;
            Type = newСonfigurationInfo.Type;
        }

        #endregion
    }
}
