/*
 * Turns the in-memory configuration of drivers, states, driver states, transports and the OPC UA
 * and MQTT interfaces into the XML types used for storage. The two array-taking overloads replace
 * null arrays with empty ones and convert each element through a single-item overload. Drivers go
 * through a factory chosen from the provider by each driver's Type. States, driver states,
 * transports and triggers go through AutoMapper. The interface overloads build their XML by hand
 * and pass each MQTT sub-setting to a private pattern-matching helper. The instance keeps no state
 * beyond the two dependencies set in the constructor.
 */
using System;
using System.Linq;
using AutoMapper;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common
{
    /// <summary>
    /// Converts in-memory configuration objects into their XML form for storage.
    /// </summary>
    public class AutomapperInfoToXmlProvider : IInfoToXmlProvider
    {
        /// <summary>
        /// Backs the four single-item overloads near the end of the class, so its configuration
        /// must contain maps from each info type to its XML type, or Map fails when that overload
        /// is called.
        /// </summary>
        private readonly IMapper mapper;
        /// <summary>
        /// Looked up again for every driver converted, so the factory depends only on that driver's
        /// Type value and nothing is cached between calls.
        /// </summary>
        private readonly CommonDriverFactoryProvider factoryProvider;

        public AutomapperInfoToXmlProvider(IMapper mapper, CommonDriverFactoryProvider factoryProvider)
        {
            this.mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            // Null is accepted here; a null provider fails only when a driver is converted.
            this.factoryProvider = factoryProvider;
        }

        /// <summary>
        /// Each output array keeps the length and order of its input. For example, two drivers and
        /// a null state array give Drivers of length two and an empty States array. A null element
        /// inside the driver array fails on its Type access, while null state, driver-state and
        /// transport elements are handed to the mapper unchanged.
        /// </summary>
        public XmlDorsanexServerConfiguration Get(
            DriverConfigurationInfo[] driverConfigurationInfo,
            StateConfigurationInfo[] stateConfigurationInfo,
            DriverStateConfigurationInfo[] driverStateInfo,
            EventTransportInfo[] transportInfo)
        {
            // Null arrays become empty ones, so the result always has non-null, possibly empty,
            // collections.
            driverConfigurationInfo = driverConfigurationInfo ?? Array.Empty<DriverConfigurationInfo>();
            stateConfigurationInfo = stateConfigurationInfo ?? Array.Empty<StateConfigurationInfo>();
            driverStateInfo = driverStateInfo ?? Array.Empty<DriverStateConfigurationInfo>();
            transportInfo = transportInfo ?? Array.Empty<EventTransportInfo>();
          
            // Drivers go through the factory registered for each driver type, because driver
            // settings are type-specific; the other sections use AutoMapper profiles.
            return new XmlDorsanexServerConfiguration {
                Drivers = driverConfigurationInfo
                    .Select(i => factoryProvider.Get(i.Type).GetXmlDriver(i))
                    .ToArray(),
                States = stateConfigurationInfo.Select(Get).ToArray(),
                DriverStates = driverStateInfo.Select(Get).ToArray(),
                Transports = transportInfo.Select(Get).ToArray()
            };
        }

        /// <summary>
        /// The state and driver-state arrays are copied whole into the result and are not filtered
        /// by the given driver, so the caller must pass only the entries that belong to it.
        /// </summary>
        public XmlDriverSettings Get(
            DriverConfigurationInfo driverConfigurationInfo,
            StateConfigurationInfo[] stateConfigurationInfo,
            DriverStateConfigurationInfo[] driverStateInfo)
        {
            if (driverConfigurationInfo == null) {
                throw new ArgumentNullException(nameof(driverConfigurationInfo));
            }

            stateConfigurationInfo = stateConfigurationInfo ?? Array.Empty<StateConfigurationInfo>();
            driverStateInfo = driverStateInfo ?? Array.Empty<DriverStateConfigurationInfo>();

            return new XmlDriverSettings {
                Driver = factoryProvider.Get(driverConfigurationInfo.Type).GetXmlDriver(driverConfigurationInfo),
                States = stateConfigurationInfo.Select(Get).ToArray(),
                DriverStates = driverStateInfo.Select(Get).ToArray(),
            };
        }

        /// <summary>
        /// Unlike the array overloads, a null argument is not checked and fails on the Type access.
        /// </summary>
        public XmlDriver Get(DriverConfigurationInfo driverConfigurationInfo) =>
            factoryProvider.Get(driverConfigurationInfo.Type).GetXmlDriver(driverConfigurationInfo);

        /// <summary>
        /// A missing CertificateInfo leaves CertificateSubject null, and a null SecurityPolicies
        /// array gives an empty ActivePolicies array. Two policies, for example, become two
        /// XmlOpcUaSecurityPolicy entries in the same order, each keeping its SecurityMode and
        /// Name.
        /// </summary>
        public XmlOpcUaInterface Get(OpcUaInterfaceConfiguration opcUaInterface, ExternalInterfaceState state)
        {
            ArgumentNullException.ThrowIfNull(opcUaInterface);
            ArgumentNullException.ThrowIfNull(state);

            // Enabled comes from the runtime state, not the configuration, so the stored XML
            // records whether the interface was switched on.
            return new XmlOpcUaInterface {
                Enabled = state.Enabled,
                AutoAcceptUntrustedCertificates = opcUaInterface.AutoAcceptUntrustedCertificates,
                UseSelfSignedCertificate = opcUaInterface.UseSelfSignedCertificate,
                CertificateSubject = opcUaInterface.CertificateInfo?.Subject,
                ActivePolicies = (opcUaInterface.SecurityPolicies ?? Array.Empty<SecurityPolicy>())
                    .Select(x => new XmlOpcUaSecurityPolicy {
                        SecurityMode = x.SecurityMode,
                        Name = x.Name
                    })
                    .ToArray(),
                Port = opcUaInterface.Port
            };
        }

        /// <summary>
        /// The scalar settings are copied unchanged, with no range checks on MaxPacketSize, Timeout
        /// or QualityOfServiceLevel. A null Connection, Authentication or Tls matches no type
        /// pattern in its helper and reaches the discard arm. There, source.GetType() throws
        /// NullReferenceException rather than the InvalidOperationException.
        /// </summary>
        public XmlMqttInterface Get(MqttInterfaceConfiguration mqttInterface, ExternalInterfaceState state)
        {
            ArgumentNullException.ThrowIfNull(mqttInterface);
            ArgumentNullException.ThrowIfNull(state);

            return new XmlMqttInterface {
                Enabled = state.Enabled,
                ClientId = mqttInterface.ClientId,
                TopicPrefix = mqttInterface.TopicPrefix,
                DisablePacketFragmentation = mqttInterface.DisablePacketFragmentation,
                MaxPacketSize = mqttInterface.MaxPacketSize,
                ProtocolVersion = mqttInterface.ProtocolVersion,
                QualityOfServiceLevel = mqttInterface.QualityOfServiceLevel,
                Timeout = mqttInterface.Timeout,
                Connection = Get(mqttInterface.Connection),
                Authentication = Get(mqttInterface.Authentication),
                Tls = Get(mqttInterface.Tls)
            };
        }

        /// <summary>
        /// No-TLS maps to a null XML element; any unknown TLS subtype throws instead of being
        /// dropped silently.
        /// </summary>
        private static XmlMqttTls Get(MqttTls source)
        {
            // MqttNoTls is tested first and yields null, so a storage reader must treat a missing
            // Tls element as no TLS. Only the certificate's subject is stored, so the certificate
            // itself must be found again by that subject when the configuration is loaded.
            return source switch {
                MqttNoTls => null,
                MqttCertificateTls tls => new XmlMqttTls {
                    Certificate = new XmlMqttCertificateTls {
                        SubjectName = tls.Certificate.Subject,
                        AcceptUntrustedCertificates = tls.AcceptUntrustedCertificates,
                        ValidateRevocationStatus = tls.ValidateRevocationStatus
                    }
                },
                _ => throw new InvalidOperationException($"Not recognized tls configuration {source.GetType()}")
            };
        }

        /// <summary>
        /// Anonymous credentials map to a null element, so only user name and password are ever
        /// written.
        /// </summary>
        private static XmlMqttAuthentication Get(MqttAuthentication source)
        {
            // The password is copied into the XML object exactly as given, so the stored XML holds
            // whatever value the configuration carried.
            return source switch {
                MqttAnonymousCredentials => null,
                MqttUserNameAndPasswordCredentials tls => new XmlMqttAuthentication {
                    UserNameAndPassword = new XmlMqttUserNameAndPasswordCredentials {
                        Password = tls.Password,
                        UserName = tls.UserName
                    }
                },
                _ => throw new InvalidOperationException($"Not recognized credentials configuration ({source.GetType()})")
            };
        }

        /// <summary>
        /// TCP is the only connection kind written; anything else throws.
        /// </summary>
        private static XmlMqttConnection Get(MqttConnection source)
        {
            // A TCP connection keeps only Host and Port, with no check of either value.
            return source switch {
                MqttTcpConnection tcp => new XmlMqttConnection {
                    Tcp = new XmlMqttTcpConnection {
                        Host = tcp.Host,
                        Port = tcp.Port
                    }
                },
                _ => throw new InvalidOperationException($"Not recognized connection configuration {source.GetType()}")
            };
        }

        /// <summary>
        /// Also used as a method group by both array overloads, so every state element from those
        /// arrays is mapped here.
        /// </summary>
        public XmlState Get(StateConfigurationInfo stateConfigurationInfo) =>
            mapper.Map<XmlState>(stateConfigurationInfo);

        public XmlDriverState Get(DriverStateConfigurationInfo driverStateConfigurationInfo) =>
            mapper.Map<XmlDriverState>(driverStateConfigurationInfo);

        public XmlStateTrigger Get(StateTriggerInfo stateTriggerInfo) =>
            mapper.Map<XmlStateTrigger>(stateTriggerInfo);

        public XmlTransport Get(EventTransportInfo eventTransportInfo) =>
            mapper.Map<XmlTransport>(eventTransportInfo);
    }
}
