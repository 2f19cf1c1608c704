/*
 * Converts OPC UA external interface entries between the XML model and
 * OpcUaInterfaceConfigurationInfo. Reading copies the header fields and stores the embedded
 * XmlConfig element as indented text. It then parses that text again with FillXmlNodeData to fill
 * the application, server and certificate fields. A certificate named in the configuration is
 * looked up through the certificate provider, and whether it is found decides which extra security
 * policies the external interface service adds. Writing goes the other way but rebuilds only the
 * raw XmlConfig element from the stored text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Contracts.Common;
using Lanlafen.DORSANEX.Contracts.Interfaces.Certificate;

namespace Lanlafen.DORSANEX.Common.ExternalInterfaceFactory.Factories
{
    public class OpcUaInterfaceFactory : CommonExternalInterfaceFactoryBase
    {
        /// <summary>
        /// Asked for the OPC UA security policies that are available, given whether a certificate
        /// was resolved.
        /// </summary>
        private readonly IExternalInterfaceService externalInterfaceService;
        private readonly ICertificateProvider сertificateProvider;

        public OpcUaInterfaceFactory(
            ICertificateProvider сertificateProvider,
            IExternalInterfaceService externalInterfaceService)
        {
            this.externalInterfaceService = externalInterfaceService;
            this.сertificateProvider = сertificateProvider;
        }

        #region Factory methods

        /// <summary>
        /// Any exception here, for example from unparsable XmlConfig text, is turned into an
        /// invalid configuration by the base class's GetExternalInterfaceConfigurationInfo.
        /// </summary>
        protected internal override ExternalInterfaceConfigurationInfo Get(XmlExternalInterface xmlExternalInterface)
        {
            var opcUaXmlInterface = xmlExternalInterface.Interface.OpcUaInterface;
            var result = new OpcUaInterfaceConfigurationInfo()
            {
                Name = xmlExternalInterface.Name,
                Type = xmlExternalInterface.Type,
                Enabled = xmlExternalInterface.Enabled,
                IsValid = true,
                XmlConfig = opcUaXmlInterface.XmlConfig.ToXmlString(Formatting.Indented, 4),
            };
            // Parses the text just stored rather than the original node, so the parsed fields
            // match the XmlConfig string held in the result.
            FillXmlNodeData(result);

            if (result.CertificateInfo != null)
            {
                try
                {
                    // Expands the %CommonApplicationData% token and appends a certs folder, so a
                    // StorePath of %CommonApplicationData%/pki becomes <common application data
                    // folder>/pki/certs. If StorePath is null, Replace throws and the catch clears
                    // the certificate.
                    var storePath = Path.Combine(result.CertificateInfo.StorePath.Replace(
                            "%CommonApplicationData%",
                            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)),
                        "certs");
                    var storeType = result.CertificateInfo.StoreType;
                    var subject = result.CertificateInfo.Subject;

                    // A failed lookup clears the parsed certificate details, as does an
                    // exception.
                    if (сertificateProvider.TryGetCertificateFromStore(storeType, storePath, subject,
                        out var certToCheck))
                    {
                        result.CertificateInfo = certToCheck;
                    }
                    else
                    {
                        result.CertificateInfo = null;
                    }
                }
                catch (Exception)
                {
                    result.CertificateInfo = null;
                }
            }

            // Passes whether a certificate was actually found, not merely named, because the
            // lookup above nulls CertificateInfo when it does not succeed.
            var availablePolicies = externalInterfaceService
                .GetAvailableSecurityPolicies(DorsanexExternalInterfaceType.OPCUA, result.CertificateInfo != null);

            // Policies parsed from the XML come first and the service's policies follow. Union
            // drops entries that are equal under SecurityPolicy's equality.
            result.SecurityPolicies = result.SecurityPolicies.Union(availablePolicies).ToArray();

            return result;
        }

        protected internal override XmlExternalInterface Get(ExternalInterfaceConfigurationInfo externalInterfaceConfigurationInfo)
        {
            if (externalInterfaceConfigurationInfo is OpcUaInterfaceConfigurationInfo opcUaInterfaceConfigurationInfo)
            {
                // Only name, type, Enabled and raw XML are written back; the parsed fields are
                // not part of the produced object.
                return new XmlExternalInterface()
                {
                    Name = opcUaInterfaceConfigurationInfo.Name,
                    Type = opcUaInterfaceConfigurationInfo.Type,
                    Enabled = opcUaInterfaceConfigurationInfo.Enabled,
                    Interface = new XmlExternalInterfaceExtension()
                    {
                        OpcUaInterface = new XmlOpcUaInterfaceExtension()
                        {
                            XmlConfig = StringToXmlNode(opcUaInterfaceConfigurationInfo.XmlConfig),
                        }
                    }
                };
            }
            // Reached for info objects of any other concrete type, and GetExternalInterfaceXml in
            // the base does not catch it.
            throw new InvalidOperationException($"Invalid external interface type, {externalInterfaceConfigurationInfo.GetType()}");
        }

        #endregion
        #region Utility methods

        /// <summary>
        /// Callable without an instance, and it throws on empty or malformed XmlConfig text. Only
        /// direct children of the root element are inspected, matched by qualified name, so
        /// prefixed elements such as ua:ApplicationName are skipped.
        /// </summary>
        public static void FillXmlNodeData(OpcUaInterfaceConfigurationInfo configurationInfo)
        {
            // Reads BaseAddresses and SecurityPolicies under ServerConfiguration and stops after
            // two matches, so a repeated BaseAddresses element can end the scan before
            // SecurityPolicies is reached.
            void FillServerConfiguration(XmlNode parentalNode)
            {
                var counter = 0;
                foreach (XmlNode childNode in parentalNode.ChildNodes)
                {
                    switch (childNode.Name)
                    {
                        case "BaseAddresses":
                            var baseAddresses = new List<string>();
                            foreach(XmlNode addressNode in childNode.ChildNodes)
                            {
                                // Only children named exactly ua:String count, so the addresses
                                // must use that prefix, and other children are ignored.
                                if (addressNode.Name == "ua:String")
                                {
                                    baseAddresses.Add(addressNode.InnerText);
                                }
                            }
                            // Replaces any earlier array, so a later BaseAddresses element
                            // overwrites the first.
                            configurationInfo.BaseAddresses = baseAddresses.ToArray();
                            counter++;
                            break;
                        case "SecurityPolicies":
                            var policies = new List<SecurityPolicy>();
                            foreach (XmlNode policyNode in childNode.ChildNodes)
                            {
                                if (policyNode.Name == "ServerSecurityPolicy")
                                {
                                    // Each ServerSecurityPolicy becomes an enabled entry. A
                                    // missing SecurityMode or SecurityPolicyUri child leaves that
                                    // property at its default.
                                    var newEntry = new SecurityPolicy();
                                    foreach (XmlNode entryNode in policyNode.ChildNodes)
                                    {
                                        switch (entryNode.Name)
                                        {
                                            case "SecurityMode":
                                                newEntry.SecurityMode = entryNode.InnerText;
                                                break;
                                            case "SecurityPolicyUri":
                                                newEntry.SecurityPolicyUri = entryNode.InnerText;
                                                break;
                                        }
                                    }
                                    newEntry.IsEnabled = true;
                                    policies.Add(newEntry);
                                }
                            }

                            configurationInfo.SecurityPolicies = policies.ToArray(); 
                            counter++;
                            break;
                    }
                    if (counter == 2)
                        break;
                }
            }
            // Each ApplicationCertificate with child nodes starts a fresh CertificateInfo, so the
            // last such element wins. An empty one is skipped and leaves CertificateInfo as it
            // was.
            void FillSecurityConfiguration(XmlNode parentalNode)
            {
                foreach (XmlNode childNode in parentalNode.ChildNodes)
                {
                    if (childNode.Name == "ApplicationCertificate" && childNode.HasChildNodes)
                    {
                        configurationInfo.CertificateInfo = new CertificateInfo();
                        foreach(XmlNode certNode in childNode.ChildNodes)
                        {
                            switch (certNode.Name)
                            {
                                case "StoreType":
                                    // Parsing is case-insensitive and also accepts numeric text.
                                    // Text that parses as neither leaves StoreType at the value
                                    // new CertificateInfo gave it.
                                    if (!Enum.TryParse<StoreType>(certNode.InnerText, true,out var  result))
                                    {
                                        break;
                                    }
                                    configurationInfo.CertificateInfo.StoreType = result;
                                    break;
                                case "StorePath":
                                    configurationInfo.CertificateInfo.StorePath = certNode.InnerText;
                                    break;
                                case "SubjectName":
                                    configurationInfo.CertificateInfo.Subject = certNode.InnerText;
                                    break;
                            }
                        }
                    }
                }
            }

            var parentalNode = StringToXmlNode(configurationInfo.XmlConfig);
            // Six element names are recognized, and the loop stops once six matches are counted.
            // Duplicates count too: with ApplicationName twice, then ApplicationUri, ProductUri,
            // ApplicationType and ServerConfiguration, the count reaches 6 at ServerConfiguration,
            // so a later SecurityConfiguration is never read. For repeated text elements, the last
            // one read wins.
            var counter = 0;
            foreach (XmlNode node in parentalNode.ChildNodes)
            {
                switch (node.Name)
                {
                    case "ApplicationName":
                        configurationInfo.ApplicationName = node.InnerText;
                        counter++;
                        break;
                    case "ApplicationUri":
                        configurationInfo.ApplicationUri = node.InnerText;
                        counter++;
                        break;
                    case "ProductUri":
                        configurationInfo.ProductUri = node.InnerText;
                        counter++;
                        break;
                    case "ApplicationType":
                        configurationInfo.ApplicationType = node.InnerText;
                        counter++;
                        break;
                    case "ServerConfiguration":
                        FillServerConfiguration(node);
                        counter++;
                        break;
                    case "SecurityConfiguration":
                        FillSecurityConfiguration(node);
                        counter++;
                        break;
                }
                if (counter > 5)
                    break;
            }
        }

        private static XmlNode StringToXmlNode(string xmlNodeContent)
        {
            // LoadXml throws XmlException for empty or malformed text. The root element it returns
            // is what FillXmlNodeData walks and what Get writes back as XmlConfig.
            var helperNode = new XmlDocument();
            helperNode.LoadXml(xmlNodeContent);
            return helperNode.DocumentElement;
        }
        #endregion
    }
}
