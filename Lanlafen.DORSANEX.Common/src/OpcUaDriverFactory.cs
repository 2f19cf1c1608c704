/*
 * Converts OPC UA driver settings between the XML driver model and the runtime configuration model
 * in both directions. Endpoint and timing fields are copied by hand, the snapshot, program,
 * identity and availability sections go through the injected AutoMapper instance, and the device
 * tree is walked by the recursive MapDevice pair. On reading, the certificate is looked up by its
 * stored subject through the certificate provider; on writing, only that certificate's subject is
 * stored again. Both directions set the driver Type to OPCUA whatever the incoming value is.
 */
using System;
using System.Linq;
using AutoMapper;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Contracts.Interfaces.Certificate;

namespace Lanlafen.DORSANEX.Common
{
    public class OpcUaDriverFactory : CommonDriverFactoryBase
    {
        /// <summary>
        /// Needs maps for every snapshot and sub-configuration pair used by both Get methods; a
        /// missing map throws when a Get call reaches it.
        /// </summary>
        private readonly IMapper                _mapper;
        private readonly ICertificateProvider   _сertificateProvider;

        public OpcUaDriverFactory(IMapper mapper, ICertificateProvider сertificateProvider)
        {
            _mapper             = mapper;
            _сertificateProvider  = сertificateProvider;
        }

        public override DriverConfigurationInfo Get(XmlDriver xmlDriver)
        {
            if (xmlDriver == null)
                throw new ArgumentNullException(nameof(xmlDriver));

            // A missing device or OPC UA section is replaced by an empty extension, so the result
            // carries that object's default endpoint and timeout values instead of failing.
            var opcUaExtension = xmlDriver.Device?.OpcUa ?? new XmlOpcUaExtension();

            CertificateInfo certificate = null;
            // The provider's bool result is not checked; the endpoint gets whatever the provider
            // writes to the out argument, and when no subject is stored it stays null.
            if (opcUaExtension.CertificateSubject is not null)
            {
                _сertificateProvider.TryGetCertificateBySubject(opcUaExtension.CertificateSubject, out certificate);
            }

            // Type is fixed to OPCUA rather than copied from xmlDriver.Type, and RootDevice is
            // mapped only when present because this MapDevice overload has no null check.
            return new OpcUaDriverConfigurationInfo()
            {
                Identifier = xmlDriver.DriverIdentifier,
                Name = xmlDriver.Name,
                Type = DorsanexDriverType.OPCUA,
                Snapshots = _mapper.Map<OpcUaSnapshotConfigurationInfo[]>(xmlDriver.Snapshots),
                Endpoint = new OpcUaEndpointDescriptor()
                {
                    Name = opcUaExtension.Name,
                    SecurityMode = opcUaExtension.SecurityMode,
                    SourceUri = opcUaExtension.EndpointSourceUri,
                    Uri = opcUaExtension.Uri,
                    SecurityPolicyId = opcUaExtension.SecurityPolicyId,
                    CertificateInfo = certificate
                },
                MainChannel = opcUaExtension.MainChannel,
                KeepAliveIntervalMs = opcUaExtension.KeepAliveIntervalMs,
                MaxReconnectionIntervalMs = opcUaExtension.MaxReconnectionIntervalMs,
                OperationTimeoutMs = opcUaExtension.OperationTimeoutMs,
                SessionTimeoutMs = opcUaExtension.SessionTimeoutMs,
                RootDeviceInfo = opcUaExtension.RootDevice is not null ? MapDevice(opcUaExtension.RootDevice) : null,
                ProgramDownloadConfig = _mapper.Map<ProgramDownloadConfig>(opcUaExtension.ProgramDownloadConfig),
                ProgramTransformConfig = _mapper.Map<ProgramTransformConfigExtension>(opcUaExtension.ProgramTransformConfig),
                ProgramUploadConfig = _mapper.Map<ProgramUploadConfig>(opcUaExtension.ProgramUploadConfig),
                UserIdentityConfig = _mapper.Map<OpcUaUserIdentityConfig>(opcUaExtension.UserIdentityConfig),
                DeviceAvailabilityConfig = _mapper.Map<DeviceAvailabilityConfigExtension>(opcUaExtension.DeviceAvailabilityConfig)
            };
        }

        public override XmlDriver Get(DriverConfigurationInfo driverConfigurationInfo)
        {
            if (driverConfigurationInfo == null)
                throw new ArgumentNullException(nameof(driverConfigurationInfo));

            // The cast throws InvalidCastException for any other driver configuration, and
            // Endpoint must be non-null because its fields are read without checks.
            var config = (OpcUaDriverConfigurationInfo)driverConfigurationInfo;
            // Device gets only the OpcUa section, leaving IpAddress and Port unset; each snapshot
            // must be an OpcUaSnapshotConfigurationInfo or Cast throws. CertificateSubject comes
            // from the resolved certificate, so if the lookup on reading left it null, no subject
            // is written back.
            return new XmlDriver
            {
                DriverIdentifier = config.Identifier,
                Name = config.Name,
                Type = DorsanexDriverType.OPCUA,
                Snapshots = _mapper.Map<XmlSnapshot[]>(driverConfigurationInfo.Snapshots.Cast<OpcUaSnapshotConfigurationInfo>()),
                Device = new XmlDriverExtention
                {
                    OpcUa = new XmlOpcUaExtension
                    {
                        Name = config.Endpoint.Name,
                        SecurityMode = config.Endpoint.SecurityMode,
                        Uri = config.Endpoint.Uri,
                        SecurityPolicyId = config.Endpoint.SecurityPolicyId,
                        EndpointSourceUri = config.Endpoint.SourceUri,
                        MainChannel = config.MainChannel,
                        KeepAliveIntervalMs = config.KeepAliveIntervalMs,
                        SessionTimeoutMs = config.SessionTimeoutMs,
                        OperationTimeoutMs = config.OperationTimeoutMs,
                        MaxReconnectionIntervalMs = config.MaxReconnectionIntervalMs,
                        RootDevice = config.RootDeviceInfo is not null ? MapDevice(config.RootDeviceInfo) : null,
                        ProgramDownloadConfig = _mapper.Map<XmlProgramDownload>(config.ProgramDownloadConfig),
                        ProgramTransformConfig = _mapper.Map<XmlProgramTransformConfigExtension>(config.ProgramTransformConfig),
                        ProgramUploadConfig = _mapper.Map<XmlProgramUpload>(config.ProgramUploadConfig),
                        CertificateSubject = config.Endpoint.CertificateInfo?.Subject,
                        UserIdentityConfig = _mapper.Map<XmlOpcUaUserIdentity>(config.UserIdentityConfig),
                        DeviceAvailabilityConfig = _mapper.Map<XmlOpcUaDeviceAvailability>(config.DeviceAvailabilityConfig)
                    }
                }
            };
        }

        /// <summary>
        /// Copies an XML device node and its whole subtree recursively; Children and Attributes
        /// must be non-null at every level, and the recursion goes as deep as the tree.
        /// </summary>
        private OpcUaDeviceInfo MapDevice(XmlOpcUaDevice source)
        {
            return new OpcUaDeviceInfo
            {
                Name = source.Name,
                Number = source.Number,
                Class = source.Class,
                Children = source.Children.Select(MapDevice).ToArray(),
                Attributes = source.Attributes.Select(MapDeviceAttribute).ToArray()
            };
        }

        /// <summary>
        /// The writing counterpart returns null for a null node, but it still enumerates each
        /// non-null node's Children and Attributes without checks.
        /// </summary>
        private XmlOpcUaDevice MapDevice(OpcUaDeviceInfo source)
        {
            if (source == null)
                return null;

            return new XmlOpcUaDevice()
            {
                Name = source.Name,
                Number = source.Number,
                Class = source.Class,
                Children = source.Children.Select(MapDevice).ToArray(),
                Attributes = source.Attributes.Select(MapDeviceAttribute).ToArray()
            };
        }

        /// <summary>
        /// The XML attribute's Type becomes ValueType in the runtime model, and the overload below
        /// maps it back.
        /// </summary>
        private OpcUaDeviceAttributeInfo MapDeviceAttribute(XmlOpcUaDeviceAttribute source)
        {
            return new OpcUaDeviceAttributeInfo()
            {
                Name = source.Name,
                Value = source.Value,
                ValueType = source.Type,
            };
        }

        private XmlOpcUaDeviceAttribute MapDeviceAttribute(OpcUaDeviceAttributeInfo source)
        {
            return new XmlOpcUaDeviceAttribute()
            {
                Name = source.Name,
                Value = source.Value,
                Type = source.ValueType,
            };
        }
    }
}
