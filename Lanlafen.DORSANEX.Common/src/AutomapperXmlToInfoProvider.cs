/*
 * Turns deserialized XML configuration objects into the contract info and configuration types. A
 * driver entry goes to the factory that `factoryProvider` picks by the driver's `Type`; if
 * building its configuration fails, the same factory supplies an invalid-driver configuration
 * instead. State, driver state, trigger, provider, snapshot item and transport entries are handed
 * to AutoMapper. OPC UA and MQTT interface settings are built by hand. The MQTT connection,
 * authentication and TLS parts each go through a private overload that logs any exception and
 * falls back to a default object.
 */
using System;
using System.Linq;
using AutoMapper;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common
{
    public class AutomapperXmlToInfoProvider : IXmlToInfoProvider
    {
        private readonly IMapper mapper;
        private readonly CommonDriverFactoryProvider factoryProvider;
        private readonly ILogger logger;

        public AutomapperXmlToInfoProvider(
            IMapper mapper,
            CommonDriverFactoryProvider factoryProvider,
            ILogger<AutomapperXmlToInfoProvider> logger)
        {
            this.mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            this.factoryProvider = factoryProvider;
            this.logger = logger;
        }

        /// <summary>
        /// A null `xmlDriver` yields null rather than an exception. Any exception from the factory
        /// lookup or from `GetDriverConfigurationInfo` is logged as a warning. The caller then gets
        /// the factory's invalid configuration, built from the driver's type, identifier and name,
        /// instead of an error.
        /// </summary>
        public DriverConfigurationInfo Get(XmlDriver xmlDriver)
        {
            if (xmlDriver == null) {
                return null;
            }

            var type = xmlDriver.Type;
            try {
                return factoryProvider.Get(type).GetDriverConfigurationInfo(xmlDriver);
            } catch (Exception ex) {
                logger.LogWarning(ex, $"Unable to build valid driver <{xmlDriver.DriverIdentifier}> configuration from xml");
                return factoryProvider.Get(type).GetInvalidDriverConfiguration(
                    xmlDriver.Type,
                    xmlDriver.DriverIdentifier,
                    xmlDriver.Name);
            }
        }

        /// <summary>
        /// These overloads pass null checks and missing-map errors through to the injected
        /// `IMapper`; each needs a map for its source and target pair.
        /// </summary>
        public StateConfigurationInfo Get(XmlState xmlState) =>
            mapper.Map<StateConfigurationInfo>(xmlState);

        public DriverStateConfigurationInfo Get(XmlDriverState xmlDriverState) =>
            mapper.Map<DriverStateConfigurationInfo>(xmlDriverState);

        public StateTriggerInfo Get(XmlStateTrigger xmlStateTrigger) =>
            mapper.Map<StateTriggerInfo>(xmlStateTrigger);

        public StateProviderInfo Get(XmlStateProvider xmlStateProvider) =>
            mapper.Map<StateProviderInfo>(xmlStateProvider);

        public SnapshotItemInfo Get(XmlSnapshotItem xmlSnapshotItem) =>
            mapper.Map<SnapshotItemInfo>(xmlSnapshotItem);

        public EventTransportInfo Get(XmlTransport xmlTransport) =>
            mapper.Map<EventTransportInfo>(xmlTransport);

        /// <summary>
        /// Only policies whose `IsValid` is true become `SecurityPolicy` entries; for example,
        /// three active policies with one invalid give an array of two. The certificate is always
        /// looked up by subject in an X509 store.
        /// </summary>
        public OpcUaInterfaceConfiguration Get(XmlOpcUaInterface opcUaInterface)
        {
            ArgumentNullException.ThrowIfNull(opcUaInterface);

            var securityPolicies = opcUaInterface
                .ActivePolicies
                .Where(x => x.IsValid)
                .Select(x => new SecurityPolicy(x.SecurityMode, x.Name))
                .ToArray();
            var certificateInfo = new CertificateInfo {
                Subject = opcUaInterface.CertificateSubject,
                StoreType = StoreType.X509Store
            };

            return new OpcUaInterfaceConfiguration(opcUaInterface.Port, securityPolicies) {
                CertificateInfo = certificateInfo,
                AutoAcceptUntrustedCertificates = opcUaInterface.AutoAcceptUntrustedCertificates,
                UseSelfSignedCertificate = opcUaInterface.UseSelfSignedCertificate
            };
        }

        /// <summary>
        /// `ClientId` and `TopicPrefix` fall back to "dorsanex" when the XML leaves them null. If
        /// anything throws while the object is being assembled, the error is logged and a
        /// default-constructed `MqttInterfaceConfiguration` is returned instead of propagating.
        /// </summary>
        public MqttInterfaceConfiguration Get(XmlMqttInterface mqttInterface)
        {
            ArgumentNullException.ThrowIfNull(mqttInterface);

            try {
                return new MqttInterfaceConfiguration {
                    ClientId = mqttInterface.ClientId ?? "dorsanex",
                    TopicPrefix = mqttInterface.TopicPrefix ?? "dorsanex",
                    Connection = Get(mqttInterface.Connection),
                    Authentication = Get(mqttInterface.Authentication),
                    Tls = Get(mqttInterface.Tls),
                    DisablePacketFragmentation = mqttInterface.DisablePacketFragmentation,
                    MaxPacketSize = mqttInterface.MaxPacketSize,
                    Timeout = mqttInterface.Timeout,
                    ProtocolVersion = mqttInterface.ProtocolVersion,
                    QualityOfServiceLevel = mqttInterface.QualityOfServiceLevel,
                };
            }
            catch (Exception ex) {
                LogDeserializationException<XmlMqttInterface, MqttInterfaceConfiguration>(ex);
            }

            return new MqttInterfaceConfiguration();
        }

        /// <summary>
        /// Comparing with `== true` turns a null from the `?.` chain into false. So credentials are
        /// used only when `authentication` and `UserNameAndPassword` exist and `IsValid()` passes.
        /// In every other case, including after a logged exception, the client connects
        /// anonymously.
        /// </summary>
        private MqttAuthentication Get(XmlMqttAuthentication authentication)
        {
            try {
                if (authentication?.UserNameAndPassword?.IsValid() == true) {
                    return new MqttUserNameAndPasswordCredentials(
                        authentication.UserNameAndPassword.UserName,
                        authentication.UserNameAndPassword.Password);
                }
            }
            catch (Exception ex) {
                LogDeserializationException<XmlMqttAuthentication, MqttAuthentication>(ex);
            }

            return new MqttAnonymousCredentials();
        }

        /// <summary>
        /// Certificate TLS is chosen only when `tls.Certificate` exists and `IsValid()` returns
        /// true. Its subject name, untrusted-certificate and revocation flags are copied over.
        /// Otherwise, or after a logged exception, `MqttNoTls` is returned.
        /// </summary>
        private MqttTls Get(XmlMqttTls tls)
        {
            try {
                if (tls?.Certificate?.IsValid() == true) {
                    return new MqttCertificateTls(new CertificateInfo { Subject = tls.Certificate.SubjectName }) {
                        AcceptUntrustedCertificates = tls.Certificate.AcceptUntrustedCertificates,
                        ValidateRevocationStatus = tls.Certificate.ValidateRevocationStatus
                    };
                }
            }
            catch (Exception ex) {
                LogDeserializationException<XmlMqttTls, MqttTls>(ex);
            }

            return new MqttNoTls();
        }

        /// <summary>
        /// When a `Tcp` element is present, its host (default "localhost") and port are copied,
        /// with the port taken as is. Without one, the connection falls back to
        /// `MqttTcpConnection`'s own defaults.
        /// </summary>
        private MqttConnection Get(XmlMqttConnection connection)
        {
            try {
                if (connection?.Tcp != null) {
                    return new MqttTcpConnection {
                        Host = connection.Tcp.Host ?? "localhost",
                        Port = connection.Tcp.Port
                    };
                }
            }
            catch (Exception ex) {
                LogDeserializationException<XmlMqttConnection, MqttConnection>(ex);
            }

            return new MqttTcpConnection();
        }

        /// <summary>
        /// Logged at Error level, with the source and target types passed as structured properties
        /// rather than formatted into the text.
        /// </summary>
        private void LogDeserializationException<TSource, TTarget>(Exception ex) =>
            logger.LogError(ex, "Unable to deserialize from {sourceType} to {targetType}. Will be used default implementation",
                typeof(TSource), typeof(TTarget));
    }
}
