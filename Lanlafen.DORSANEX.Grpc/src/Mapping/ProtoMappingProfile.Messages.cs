using System;
using AutoMapper;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using System.IO.Ports;

namespace Lanlafen.DORSANEX.Grpc.Mapping;

/// <summary>
/// The maps of the contract types to their messages and back, the value wrappers, and the OneOf
/// families the other parts of this profile leave out.
/// </summary>
public partial class ProtoMappingProfile
{
    /// <summary>
    /// Nullable values travel in NullableXxx wrappers (an absent wrapper is null), byte arrays as
    /// ByteString, offsets as Timestamp, and a member typed object as an ObjectValue holding one
    /// primitive kind.
    /// </summary>
    private void ValueMapping()
    {
      CreateMap<int?, ProtoContracts.Nullableint32>().ConvertUsing(s => s == null ? null : new ProtoContracts.Nullableint32 { Value = s.Value });
      CreateMap<ProtoContracts.Nullableint32, int?>().ConvertUsing(s => s == null ? null : s.Value);
      CreateMap<byte?, ProtoContracts.Nullableint32>().ConvertUsing(s => s == null ? null : new ProtoContracts.Nullableint32 { Value = s.Value });
      CreateMap<ProtoContracts.Nullableint32, byte?>().ConvertUsing(s => s == null ? null : (byte) s.Value);
      CreateMap<long?, ProtoContracts.Nullableint64>().ConvertUsing(s => s == null ? null : new ProtoContracts.Nullableint64 { Value = s.Value });
      CreateMap<ProtoContracts.Nullableint64, long?>().ConvertUsing(s => s == null ? null : s.Value);
      CreateMap<double?, ProtoContracts.Nullabledouble>().ConvertUsing(s => s == null ? null : new ProtoContracts.Nullabledouble { Value = s.Value });
      CreateMap<ProtoContracts.Nullabledouble, double?>().ConvertUsing(s => s == null ? null : s.Value);
      CreateMap<ushort?, ProtoContracts.Nullablefixed32>().ConvertUsing(s => s == null ? null : new ProtoContracts.Nullablefixed32 { Value = s.Value });
      CreateMap<ProtoContracts.Nullablefixed32, ushort?>().ConvertUsing(s => s == null ? null : (ushort) s.Value);
      CreateMap<Parity?, ProtoContracts.NullableParityEnum>().ConvertUsing(s => s == null ? null : new ProtoContracts.NullableParityEnum { Value = (ProtoContracts.ParityEnum) s.Value });
      CreateMap<ProtoContracts.NullableParityEnum, Parity?>().ConvertUsing(s => s == null ? null : (Parity) s.Value);
      CreateMap<StopBits?, ProtoContracts.NullableStopBitsEnum>().ConvertUsing(s => s == null ? null : new ProtoContracts.NullableStopBitsEnum { Value = (ProtoContracts.StopBitsEnum) s.Value });
      CreateMap<ProtoContracts.NullableStopBitsEnum, StopBits?>().ConvertUsing(s => s == null ? null : (StopBits) s.Value);
      CreateMap<Handshake?, ProtoContracts.NullableHandshakeEnum>().ConvertUsing(s => s == null ? null : new ProtoContracts.NullableHandshakeEnum { Value = (ProtoContracts.HandshakeEnum) s.Value });
      CreateMap<ProtoContracts.NullableHandshakeEnum, Handshake?>().ConvertUsing(s => s == null ? null : (Handshake) s.Value);
      CreateMap<Contracts.DiagnosticThreadWaitReason?, ProtoContracts.NullableDiagnosticThreadWaitReasonEnum>().ConvertUsing(s => s == null ? null : new ProtoContracts.NullableDiagnosticThreadWaitReasonEnum { Value = (ProtoContracts.DiagnosticThreadWaitReasonEnum) s.Value });
      CreateMap<ProtoContracts.NullableDiagnosticThreadWaitReasonEnum, Contracts.DiagnosticThreadWaitReason?>().ConvertUsing(s => s == null ? null : (Contracts.DiagnosticThreadWaitReason) s.Value);

      CreateMap<byte[], ByteString>().ConvertUsing(s => s == null ? ByteString.Empty : ByteString.CopyFrom(s));
      CreateMap<ByteString, byte[]>().ConvertUsing(s => s == null ? null : s.ToByteArray());

      CreateMap<DateTimeOffset, Timestamp>().ConvertUsing(s => Timestamp.FromDateTimeOffset(s));
      CreateMap<Timestamp, DateTimeOffset>().ConvertUsing(s => s == null ? default : s.ToDateTimeOffset());
      CreateMap<DateTimeOffset?, Timestamp>().ConvertUsing(s => s == null ? null : Timestamp.FromDateTimeOffset(s.Value));
      CreateMap<Timestamp, DateTimeOffset?>().ConvertUsing(s => s == null ? null : s.ToDateTimeOffset());

      CreateMap<object, ProtoContracts.ObjectValue>().ConvertUsing((s, _) => s switch
        {
          null => null,
          bool v => new ProtoContracts.ObjectValue { BoolValue = v },
          sbyte or short or int => new ProtoContracts.ObjectValue { Int32Value = Convert.ToInt32(s) },
          long v => new ProtoContracts.ObjectValue { Int64Value = v },
          byte or ushort or char or uint => new ProtoContracts.ObjectValue { Uint32Value = Convert.ToUInt32(s) },
          ulong v => new ProtoContracts.ObjectValue { Uint64Value = v },
          float v => new ProtoContracts.ObjectValue { FloatValue = v },
          double or decimal => new ProtoContracts.ObjectValue { DoubleValue = Convert.ToDouble(s) },
          _ => new ProtoContracts.ObjectValue { StringValue = s.ToString() },
        });
      CreateMap<ProtoContracts.ObjectValue, object>().ConvertUsing((s, _) => s == null ? null : s.ValueCase switch
        {
          ProtoContracts.ObjectValue.ValueOneofCase.BoolValue => s.BoolValue,
          ProtoContracts.ObjectValue.ValueOneofCase.Int32Value => s.Int32Value,
          ProtoContracts.ObjectValue.ValueOneofCase.Int64Value => s.Int64Value,
          ProtoContracts.ObjectValue.ValueOneofCase.Uint32Value => s.Uint32Value,
          ProtoContracts.ObjectValue.ValueOneofCase.Uint64Value => s.Uint64Value,
          ProtoContracts.ObjectValue.ValueOneofCase.FloatValue => s.FloatValue,
          ProtoContracts.ObjectValue.ValueOneofCase.DoubleValue => s.DoubleValue,
          ProtoContracts.ObjectValue.ValueOneofCase.StringValue => s.StringValue,
          _ => null,
        });
    }

    /// <summary>
    /// The contract types whose message carries the same members: each member travels under its own
    /// name, and a contract member with no field in the message (or a field with no member) is named
    /// and ignored.
    /// </summary>
    private void ContractMessageMapping()
    {
      // The server's machine state, which the client reads as its MachineStateInfo.
      CreateMap<Contracts.DriverStatusInfo, ProtoContracts.MachineStateInfo>();
      CreateMap<Contracts.BaltSystemProcessDescriptionInfo, ProtoContracts.BaltSystemProcessDescriptionInfo>();
      CreateMap<ProtoContracts.BaltSystemProcessDescriptionInfo, Contracts.BaltSystemProcessDescriptionInfo>();
      CreateMap<Contracts.CaptureScreenResponse, ProtoContracts.CaptureScreenResponse>();
      CreateMap<ProtoContracts.CaptureScreenResponse, Contracts.CaptureScreenResponse>();
      CreateMap<Contracts.ChannelInfo, ProtoContracts.ChannelInfo>();
      CreateMap<ProtoContracts.ChannelInfo, Contracts.ChannelInfo>();
      CreateMap<Contracts.CommonDriverConfigurationInfo, ProtoContracts.CommonDriverConfigurationInfo>();
      CreateMap<ProtoContracts.CommonDriverConfigurationInfo, Contracts.CommonDriverConfigurationInfo>();
      CreateMap<Contracts.DataTransferResponse, ProtoContracts.DataTransferResponse>();
      CreateMap<ProtoContracts.DataTransferResponse, Contracts.DataTransferResponse>();
      CreateMap<Contracts.DependentArgumentConfigurationInfo, ProtoContracts.DependentArgumentConfigurationInfo>();
      CreateMap<ProtoContracts.DependentArgumentConfigurationInfo, Contracts.DependentArgumentConfigurationInfo>();
      CreateMap<Contracts.DetectRequestInfo, ProtoContracts.DetectRequestInfo>();
      CreateMap<ProtoContracts.DetectRequestInfo, Contracts.DetectRequestInfo>();
      CreateMap<Contracts.DeviceAttribute, ProtoContracts.DeviceAttribute>();
      CreateMap<ProtoContracts.DeviceAttribute, Contracts.DeviceAttribute>();
      CreateMap<Contracts.DeviceAvailabilityConfigExtension, ProtoContracts.DeviceAvailabilityConfigExtension>();
      CreateMap<ProtoContracts.DeviceAvailabilityConfigExtension, Contracts.DeviceAvailabilityConfigExtension>();
      CreateMap<Contracts.DiagnosticData, ProtoContracts.DiagnosticData>();
      CreateMap<ProtoContracts.DiagnosticData, Contracts.DiagnosticData>();
      CreateMap<Contracts.DiagnosticProcess, ProtoContracts.DiagnosticProcess>();
      CreateMap<ProtoContracts.DiagnosticProcess, Contracts.DiagnosticProcess>();
      CreateMap<Contracts.DiagnosticThread, ProtoContracts.DiagnosticThread>();
      CreateMap<ProtoContracts.DiagnosticThread, Contracts.DiagnosticThread>();
      CreateMap<Contracts.DownloadProgramResponseInfo, ProtoContracts.DownloadProgramResponseInfo>();
      CreateMap<ProtoContracts.DownloadProgramResponseInfo, Contracts.DownloadProgramResponseInfo>();
      CreateMap<Contracts.DriverConfigurationInfo, ProtoContracts.DriverConfigurationInfo>();
      CreateMap<ProtoContracts.DriverConfigurationInfo, Contracts.DriverConfigurationInfo>();
      CreateMap<Contracts.DriverDescription, ProtoContracts.DriverDescription>();
      CreateMap<ProtoContracts.DriverDescription, Contracts.DriverDescription>();
      CreateMap<Contracts.DriverDevice, ProtoContracts.DriverDevice>();
      CreateMap<ProtoContracts.DriverDevice, Contracts.DriverDevice>();
      CreateMap<Contracts.DriverInfo, ProtoContracts.DriverInfo>();
      CreateMap<ProtoContracts.DriverInfo, Contracts.DriverInfo>();
      CreateMap<Contracts.DriverLocalizationInfo, ProtoContracts.DriverLocalizationInfo>();
      CreateMap<ProtoContracts.DriverLocalizationInfo, Contracts.DriverLocalizationInfo>();
      CreateMap<Contracts.DriverStateConfigurationInfo, ProtoContracts.DriverStateConfigurationInfo>();
      CreateMap<ProtoContracts.DriverStateConfigurationInfo, Contracts.DriverStateConfigurationInfo>();
      CreateMap<Contracts.DriverStateSettingsInfo, ProtoContracts.DriverStateSettingsInfo>();
      CreateMap<ProtoContracts.DriverStateSettingsInfo, Contracts.DriverStateSettingsInfo>();
      CreateMap<Contracts.DriverStructureInfo, ProtoContracts.DriverStructureInfo>();
      CreateMap<ProtoContracts.DriverStructureInfo, Contracts.DriverStructureInfo>();
      CreateMap<Contracts.EventTransportInfo, ProtoContracts.EventTransportInfo>();
      CreateMap<ProtoContracts.EventTransportInfo, Contracts.EventTransportInfo>();
      CreateMap<Contracts.HaasMnetDescriptionInfo, ProtoContracts.HaasMnetDescriptionInfo>();
      CreateMap<ProtoContracts.HaasMnetDescriptionInfo, Contracts.HaasMnetDescriptionInfo>();
      CreateMap<Contracts.HaasNextGenerationDescriptionInfo, ProtoContracts.HaasNextGenerationDescriptionInfo>();
      CreateMap<ProtoContracts.HaasNextGenerationDescriptionInfo, Contracts.HaasNextGenerationDescriptionInfo>();
      CreateMap<Contracts.HaasSerialDescriptionInfo, ProtoContracts.HaasSerialDescriptionInfo>();
      CreateMap<ProtoContracts.HaasSerialDescriptionInfo, Contracts.HaasSerialDescriptionInfo>();
      CreateMap<Contracts.HeidenhainPasswordInfo, ProtoContracts.HeidenhainPasswordInfo>();
      CreateMap<ProtoContracts.HeidenhainPasswordInfo, Contracts.HeidenhainPasswordInfo>();
      CreateMap<Contracts.HeidenhainSnapshotLocationInfo, ProtoContracts.HeidenhainSnapshotLocationInfo>();
      CreateMap<ProtoContracts.HeidenhainSnapshotLocationInfo, Contracts.HeidenhainSnapshotLocationInfo>();
      CreateMap<Contracts.InputArgumentConfig, ProtoContracts.InputArgumentConfig>();
      CreateMap<ProtoContracts.InputArgumentConfig, Contracts.InputArgumentConfig>();
      CreateMap<Contracts.MachineCapabilities, ProtoContracts.MachineCapabilities>();
      CreateMap<ProtoContracts.MachineCapabilities, Contracts.MachineCapabilities>();
      CreateMap<Contracts.MachineStateInfo, ProtoContracts.MachineStateInfo>();
      CreateMap<ProtoContracts.MachineStateInfo, Contracts.MachineStateInfo>();
      CreateMap<Contracts.NameSnapshotItemPairInfo, ProtoContracts.NameSnapshotItemPairInfo>();
      CreateMap<ProtoContracts.NameSnapshotItemPairInfo, Contracts.NameSnapshotItemPairInfo>();
      CreateMap<Contracts.NameSnapshotItemPairSettingsInfo, ProtoContracts.NameSnapshotItemPairSettingsInfo>();
      CreateMap<ProtoContracts.NameSnapshotItemPairSettingsInfo, Contracts.NameSnapshotItemPairSettingsInfo>();
      CreateMap<Contracts.NodeConfig, ProtoContracts.NodeConfig>();
      CreateMap<ProtoContracts.NodeConfig, Contracts.NodeConfig>();
      CreateMap<Contracts.OpcUaDeviceAttributeInfo, ProtoContracts.OpcUaDeviceAttributeInfo>();
      CreateMap<ProtoContracts.OpcUaDeviceAttributeInfo, Contracts.OpcUaDeviceAttributeInfo>();
      CreateMap<Contracts.OpcUaDeviceInfo, ProtoContracts.OpcUaDeviceInfo>();
      CreateMap<ProtoContracts.OpcUaDeviceInfo, Contracts.OpcUaDeviceInfo>();
      CreateMap<Contracts.OpcUaDriverLicenseInfo, ProtoContracts.OpcUaDriverLicenseInfo>();
      CreateMap<ProtoContracts.OpcUaDriverLicenseInfo, Contracts.OpcUaDriverLicenseInfo>();
      CreateMap<Contracts.OpcUaEndpointDescriptor, ProtoContracts.OpcUaEndpointDescriptor>();
      CreateMap<ProtoContracts.OpcUaEndpointDescriptor, Contracts.OpcUaEndpointDescriptor>();
      CreateMap<Contracts.OpcUaEndpointsQuery, ProtoContracts.OpcUaEndpointsQuery>();
      CreateMap<ProtoContracts.OpcUaEndpointsQuery, Contracts.OpcUaEndpointsQuery>();
      CreateMap<Contracts.OpcUaInterfaceConfiguration, ProtoContracts.OpcUaInterfaceConfiguration>();
      CreateMap<ProtoContracts.OpcUaInterfaceConfiguration, Contracts.OpcUaInterfaceConfiguration>();
      CreateMap<Contracts.OpcUaNodeAttribute, ProtoContracts.OpcUaNodeAttribute>();
      CreateMap<ProtoContracts.OpcUaNodeAttribute, Contracts.OpcUaNodeAttribute>();
      CreateMap<Contracts.OpcUaNodeDescriptor, ProtoContracts.OpcUaNodeDescriptor>();
      CreateMap<ProtoContracts.OpcUaNodeDescriptor, Contracts.OpcUaNodeDescriptor>();
      CreateMap<Contracts.OpcUaNodeQuery, ProtoContracts.OpcUaNodeQuery>();
      CreateMap<ProtoContracts.OpcUaNodeQuery, Contracts.OpcUaNodeQuery>();
      CreateMap<Contracts.OpcUaReadRule, ProtoContracts.OpcUaReadRule>();
      CreateMap<ProtoContracts.OpcUaReadRule, Contracts.OpcUaReadRule>();
      CreateMap<Contracts.OpcUaSetDriverEndpointQuery, ProtoContracts.OpcUaSetDriverEndpointQuery>();
      CreateMap<ProtoContracts.OpcUaSetDriverEndpointQuery, Contracts.OpcUaSetDriverEndpointQuery>();
      CreateMap<Contracts.OpcUaUserIdentityConfig, ProtoContracts.OpcUaUserIdentityConfig>();
      CreateMap<ProtoContracts.OpcUaUserIdentityConfig, Contracts.OpcUaUserIdentityConfig>();
      CreateMap<Contracts.OpcUaUserTokenPolicy, ProtoContracts.OpcUaUserTokenPolicy>();
      CreateMap<ProtoContracts.OpcUaUserTokenPolicy, Contracts.OpcUaUserTokenPolicy>();
      CreateMap<Contracts.ProgramDownloadConfig, ProtoContracts.ProgramDownloadConfig>();
      CreateMap<ProtoContracts.ProgramDownloadConfig, Contracts.ProgramDownloadConfig>();
      CreateMap<Contracts.ProgramDownloadConfigExtension, ProtoContracts.ProgramDownloadConfigExtension>();
      CreateMap<ProtoContracts.ProgramDownloadConfigExtension, Contracts.ProgramDownloadConfigExtension>();
      CreateMap<Contracts.ProgramDownloadConfigPerChannel, ProtoContracts.ProgramDownloadConfigPerChannel>();
      CreateMap<ProtoContracts.ProgramDownloadConfigPerChannel, Contracts.ProgramDownloadConfigPerChannel>();
      CreateMap<Contracts.ProgramExtraInfo, ProtoContracts.ProgramExtraInfo>();
      CreateMap<ProtoContracts.ProgramExtraInfo, Contracts.ProgramExtraInfo>();
      CreateMap<Contracts.ProgramInfo, ProtoContracts.ProgramInfo>();
      CreateMap<ProtoContracts.ProgramInfo, Contracts.ProgramInfo>();
      CreateMap<Contracts.ProgramRenameConfigExtension, ProtoContracts.ProgramRenameConfigExtension>();
      CreateMap<ProtoContracts.ProgramRenameConfigExtension, Contracts.ProgramRenameConfigExtension>();
      CreateMap<Contracts.ProgramTransformConfigExtension, ProtoContracts.ProgramTransformConfigExtension>();
      CreateMap<ProtoContracts.ProgramTransformConfigExtension, Contracts.ProgramTransformConfigExtension>();
      CreateMap<Contracts.ProgramUploadConfig, ProtoContracts.ProgramUploadConfig>();
      CreateMap<ProtoContracts.ProgramUploadConfig, Contracts.ProgramUploadConfig>();
      CreateMap<Contracts.ProgramUploadConfigExtension, ProtoContracts.ProgramUploadConfigExtension>();
      CreateMap<ProtoContracts.ProgramUploadConfigExtension, Contracts.ProgramUploadConfigExtension>();
      CreateMap<Contracts.ProgramUploadConfigPerChannel, ProtoContracts.ProgramUploadConfigPerChannel>();
      CreateMap<ProtoContracts.ProgramUploadConfigPerChannel, Contracts.ProgramUploadConfigPerChannel>();
      CreateMap<Contracts.ProgramUploadStateMachineStateSource, ProtoContracts.ProgramUploadStateMachineStateSource>();
      CreateMap<ProtoContracts.ProgramUploadStateMachineStateSource, Contracts.ProgramUploadStateMachineStateSource>();
      CreateMap<Contracts.SecurityPolicy, ProtoContracts.SecurityPolicy>();
      CreateMap<ProtoContracts.SecurityPolicy, Contracts.SecurityPolicy>();
      CreateMap<Contracts.SelectProgramResponseInfo, ProtoContracts.SelectProgramResponseInfo>();
      CreateMap<ProtoContracts.SelectProgramResponseInfo, Contracts.SelectProgramResponseInfo>();
      CreateMap<Contracts.ServerInfo, ProtoContracts.ServerInfo>();
      CreateMap<ProtoContracts.ServerInfo, Contracts.ServerInfo>();
      CreateMap<Contracts.SnapshotAvailableItemInfo, ProtoContracts.SnapshotAvailableItemInfo>();
      CreateMap<ProtoContracts.SnapshotAvailableItemInfo, Contracts.SnapshotAvailableItemInfo>();
      CreateMap<Contracts.SnapshotConfigurationBaseInfo, ProtoContracts.SnapshotConfigurationBaseInfo>();
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.SnapshotConfigurationBaseInfo>();
      CreateMap<Contracts.SnapshotItemDescriptorInfo, ProtoContracts.SnapshotItemDescriptorInfo>();
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, Contracts.SnapshotItemDescriptorInfo>();
      CreateMap<Contracts.SnapshotItemInfo, ProtoContracts.SnapshotItemInfo>();
      CreateMap<ProtoContracts.SnapshotItemInfo, Contracts.SnapshotItemInfo>();
      CreateMap<Contracts.StateConfigurationInfo, ProtoContracts.StateConfigurationInfo>();
      CreateMap<ProtoContracts.StateConfigurationInfo, Contracts.StateConfigurationInfo>();
      CreateMap<Contracts.StateMachineCompletingMethod, ProtoContracts.StateMachineCompletingMethod>();
      CreateMap<ProtoContracts.StateMachineCompletingMethod, Contracts.StateMachineCompletingMethod>();
      CreateMap<Contracts.StateMachineErrorDetailSource, ProtoContracts.StateMachineErrorDetailSource>();
      CreateMap<ProtoContracts.StateMachineErrorDetailSource, Contracts.StateMachineErrorDetailSource>();
      CreateMap<Contracts.StateMachineFileSource, ProtoContracts.StateMachineFileSource>();
      CreateMap<ProtoContracts.StateMachineFileSource, Contracts.StateMachineFileSource>();
      CreateMap<Contracts.StateMachineStartingMethod, ProtoContracts.StateMachineStartingMethod>();
      CreateMap<ProtoContracts.StateMachineStartingMethod, Contracts.StateMachineStartingMethod>();
      CreateMap<Contracts.StateMachineStateSource, ProtoContracts.StateMachineStateSource>();
      CreateMap<ProtoContracts.StateMachineStateSource, Contracts.StateMachineStateSource>();
      CreateMap<Contracts.StateProviderBaseSettingsInfo, ProtoContracts.StateProviderBaseSettingsInfo>();
      CreateMap<ProtoContracts.StateProviderBaseSettingsInfo, Contracts.StateProviderBaseSettingsInfo>();
      CreateMap<Contracts.StateProviderInfo, ProtoContracts.StateProviderInfo>();
      CreateMap<ProtoContracts.StateProviderInfo, Contracts.StateProviderInfo>();
      CreateMap<Contracts.StateSettingsInfo, ProtoContracts.StateSettingsInfo>();
      CreateMap<ProtoContracts.StateSettingsInfo, Contracts.StateSettingsInfo>();
      CreateMap<Contracts.StateSubscriptionConfigurationInfo, ProtoContracts.StateSubscriptionConfigurationInfo>();
      CreateMap<ProtoContracts.StateSubscriptionConfigurationInfo, Contracts.StateSubscriptionConfigurationInfo>();
      CreateMap<Contracts.StateTriggerBaseSettingsInfo, ProtoContracts.StateTriggerBaseSettingsInfo>();
      CreateMap<ProtoContracts.StateTriggerBaseSettingsInfo, Contracts.StateTriggerBaseSettingsInfo>();
      CreateMap<Contracts.StateTriggerInfo, ProtoContracts.StateTriggerInfo>();
      CreateMap<ProtoContracts.StateTriggerInfo, Contracts.StateTriggerInfo>();
      CreateMap<Contracts.SubscriptionConfigurationInfo, ProtoContracts.SubscriptionConfigurationInfo>();
      CreateMap<ProtoContracts.SubscriptionConfigurationInfo, Contracts.SubscriptionConfigurationInfo>();
      CreateMap<Contracts.UploadProgramRequestInfo, ProtoContracts.UploadProgramRequestInfo>();
      CreateMap<ProtoContracts.UploadProgramRequestInfo, Contracts.UploadProgramRequestInfo>();
    }

    /// <summary>
    /// A subtype message carries the fields its root contract type declares in a nested Base and
    /// its own members beside it. Base is filled from the whole contract object; on the way back the
    /// Base fields are read through IncludeMembers, from a map of the base message into the subtype
    /// that leaves the subtype's own members to the outer message.
    /// </summary>
    private void SubtypeMessageMapping()
    {
      CreateMap<Contracts.BaltSystemDriverConfigurationInfo, ProtoContracts.BaltSystemDriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.BaltSystemDriverConfigurationInfo, Contracts.BaltSystemDriverConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverConfigurationInfo, Contracts.BaltSystemDriverConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.BaltSystemDriverStructureInfo, ProtoContracts.BaltSystemDriverStructureInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.BaltSystemDriverStructureInfo, Contracts.BaltSystemDriverStructureInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverStructureInfo, Contracts.BaltSystemDriverStructureInfo>(MemberList.None);
      CreateMap<Contracts.BaltSystemSnapshotConfigurationInfo, ProtoContracts.BaltSystemSnapshotConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.BaltSystemSnapshotConfigurationInfo, Contracts.BaltSystemSnapshotConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.BaltSystemSnapshotConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.DeviceAvailabilityByConnectedConfig, ProtoContracts.DeviceAvailabilityByConnectedConfig>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.DeviceAvailabilityByConnectedConfig, Contracts.DeviceAvailabilityByConnectedConfig>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DeviceAvailabilityConfigExtension, Contracts.DeviceAvailabilityByConnectedConfig>(MemberList.None);
      CreateMap<Contracts.DeviceAvailabilityByScriptConfig, ProtoContracts.DeviceAvailabilityByScriptConfig>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.DeviceAvailabilityByScriptConfig, Contracts.DeviceAvailabilityByScriptConfig>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DeviceAvailabilityConfigExtension, Contracts.DeviceAvailabilityByScriptConfig>(MemberList.None);
      CreateMap<Contracts.DeviceAvailabilityByStateMachineConfig, ProtoContracts.DeviceAvailabilityByStateMachineConfig>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.DeviceAvailabilityByStateMachineConfig, Contracts.DeviceAvailabilityByStateMachineConfig>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DeviceAvailabilityConfigExtension, Contracts.DeviceAvailabilityByStateMachineConfig>(MemberList.None);
      CreateMap<Contracts.DockSnapshotItemDescriptorInfo, ProtoContracts.DockSnapshotItemDescriptorInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.DockSnapshotItemDescriptorInfo, Contracts.DockSnapshotItemDescriptorInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, Contracts.DockSnapshotItemDescriptorInfo>(MemberList.None);
      CreateMap<Contracts.DornierDriverConfigurationInfo, ProtoContracts.DornierDriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.DornierDriverConfigurationInfo, Contracts.DornierDriverConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverConfigurationInfo, Contracts.DornierDriverConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.DornierDriverStructureInfo, ProtoContracts.DornierDriverStructureInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.DornierDriverStructureInfo, Contracts.DornierDriverStructureInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverStructureInfo, Contracts.DornierDriverStructureInfo>(MemberList.None);
      CreateMap<Contracts.DornierSnapshotConfigurationInfo, ProtoContracts.DornierSnapshotConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.DornierSnapshotConfigurationInfo, Contracts.DornierSnapshotConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.DornierSnapshotConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.DornierSnapshotItemDescriptorInfo, ProtoContracts.DornierSnapshotItemDescriptorInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.DornierSnapshotItemDescriptorInfo, Contracts.DornierSnapshotItemDescriptorInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, Contracts.DornierSnapshotItemDescriptorInfo>(MemberList.None);
      CreateMap<Contracts.EmptyNodeConfig, ProtoContracts.EmptyNodeConfig>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.EmptyNodeConfig, Contracts.EmptyNodeConfig>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.NodeConfig, Contracts.EmptyNodeConfig>(MemberList.None);
      CreateMap<Contracts.EthernetDetectRequestInfo, ProtoContracts.EthernetDetectRequestInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.EthernetDetectRequestInfo, Contracts.EthernetDetectRequestInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DetectRequestInfo, Contracts.EthernetDetectRequestInfo>(MemberList.None);
      CreateMap<Contracts.FanucDriverConfigurationInfo, ProtoContracts.FanucDriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.FanucDriverConfigurationInfo, Contracts.FanucDriverConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverConfigurationInfo, Contracts.FanucDriverConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.FanucDriverStructureInfo, ProtoContracts.FanucDriverStructureInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.FanucDriverStructureInfo, Contracts.FanucDriverStructureInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverStructureInfo, Contracts.FanucDriverStructureInfo>(MemberList.None);
      CreateMap<Contracts.FanucProgramExtraInfo, ProtoContracts.FanucProgramExtraInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.FanucProgramExtraInfo, Contracts.FanucProgramExtraInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.ProgramExtraInfo, Contracts.FanucProgramExtraInfo>(MemberList.None);
      CreateMap<Contracts.FanucSnapshotConfigurationInfo, ProtoContracts.FanucSnapshotConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.FanucSnapshotConfigurationInfo, Contracts.FanucSnapshotConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.FanucSnapshotConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.FanucSnapshotItemDescriptorInfo, ProtoContracts.FanucSnapshotItemDescriptorInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.FanucSnapshotItemDescriptorInfo, Contracts.FanucSnapshotItemDescriptorInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, Contracts.FanucSnapshotItemDescriptorInfo>(MemberList.None);
      CreateMap<Contracts.GrpcEventTransportInfo, ProtoContracts.GrpcEventTransportInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.GrpcEventTransportInfo, Contracts.GrpcEventTransportInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.EventTransportInfo, Contracts.GrpcEventTransportInfo>(MemberList.None);
      CreateMap<Contracts.HaasMnetDriverConfigurationInfo, ProtoContracts.HaasMnetDriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.HaasMnetDriverConfigurationInfo, Contracts.HaasMnetDriverConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverConfigurationInfo, Contracts.HaasMnetDriverConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.HaasMnetDriverStructureInfo, ProtoContracts.HaasMnetDriverStructureInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.HaasMnetDriverStructureInfo, Contracts.HaasMnetDriverStructureInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverStructureInfo, Contracts.HaasMnetDriverStructureInfo>(MemberList.None);
      CreateMap<Contracts.HaasMnetSnapshotConfigurationInfo, ProtoContracts.HaasMnetSnapshotConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.HaasMnetSnapshotConfigurationInfo, Contracts.HaasMnetSnapshotConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.HaasMnetSnapshotConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.HaasMnetSnapshotItemDescriptorInfo, ProtoContracts.HaasMnetSnapshotItemDescriptorInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.HaasMnetSnapshotItemDescriptorInfo, Contracts.HaasMnetSnapshotItemDescriptorInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, Contracts.HaasMnetSnapshotItemDescriptorInfo>(MemberList.None);
      CreateMap<Contracts.HaasNextGenerationDriverConfigurationInfo, ProtoContracts.HaasNextGenerationDriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.HaasNextGenerationDriverConfigurationInfo, Contracts.HaasNextGenerationDriverConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverConfigurationInfo, Contracts.HaasNextGenerationDriverConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.HaasNextGenerationDriverStructureInfo, ProtoContracts.HaasNextGenerationDriverStructureInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.HaasNextGenerationDriverStructureInfo, Contracts.HaasNextGenerationDriverStructureInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverStructureInfo, Contracts.HaasNextGenerationDriverStructureInfo>(MemberList.None);
      CreateMap<Contracts.HaasNextGenerationSnapshotConfigurationInfo, ProtoContracts.HaasNextGenerationSnapshotConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.HaasNextGenerationSnapshotConfigurationInfo, Contracts.HaasNextGenerationSnapshotConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.HaasNextGenerationSnapshotConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.HaasNextGenerationSnapshotItemDescriptorInfo, ProtoContracts.HaasNextGenerationSnapshotItemDescriptorInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.HaasNextGenerationSnapshotItemDescriptorInfo, Contracts.HaasNextGenerationSnapshotItemDescriptorInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, Contracts.HaasNextGenerationSnapshotItemDescriptorInfo>(MemberList.None);
      CreateMap<Contracts.HaasSerialDriverConfigurationInfo, ProtoContracts.HaasSerialDriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.HaasSerialDriverConfigurationInfo, Contracts.HaasSerialDriverConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverConfigurationInfo, Contracts.HaasSerialDriverConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.HaasSerialDriverStructureInfo, ProtoContracts.HaasSerialDriverStructureInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.HaasSerialDriverStructureInfo, Contracts.HaasSerialDriverStructureInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverStructureInfo, Contracts.HaasSerialDriverStructureInfo>(MemberList.None);
      CreateMap<Contracts.HaasSerialSnapshotConfigurationInfo, ProtoContracts.HaasSerialSnapshotConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.HaasSerialSnapshotConfigurationInfo, Contracts.HaasSerialSnapshotConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.HaasSerialSnapshotConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.HaasSerialSnapshotItemDescriptorInfo, ProtoContracts.HaasSerialSnapshotItemDescriptorInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.HaasSerialSnapshotItemDescriptorInfo, Contracts.HaasSerialSnapshotItemDescriptorInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, Contracts.HaasSerialSnapshotItemDescriptorInfo>(MemberList.None);
      CreateMap<Contracts.HeidenhainDataSnapshotConfigurationInfo, ProtoContracts.HeidenhainDataSnapshotConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.HeidenhainDataSnapshotConfigurationInfo, Contracts.HeidenhainDataSnapshotConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.HeidenhainDataSnapshotConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.HeidenhainNCKDriverConfigurationInfo, ProtoContracts.HeidenhainNCKDriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.HeidenhainNCKDriverConfigurationInfo, Contracts.HeidenhainNCKDriverConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverConfigurationInfo, Contracts.HeidenhainNCKDriverConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.HeidenhainProgramExtraInfo, ProtoContracts.HeidenhainProgramExtraInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.HeidenhainProgramExtraInfo, Contracts.HeidenhainProgramExtraInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.ProgramExtraInfo, Contracts.HeidenhainProgramExtraInfo>(MemberList.None);
      CreateMap<Contracts.IfmDriverConfigurationInfo, ProtoContracts.IfmDriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.IfmDriverConfigurationInfo, Contracts.IfmDriverConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverConfigurationInfo, Contracts.IfmDriverConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.IfmDriverStructureInfo, ProtoContracts.IfmDriverStructureInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.IfmDriverStructureInfo, Contracts.IfmDriverStructureInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverStructureInfo, Contracts.IfmDriverStructureInfo>(MemberList.None);
      CreateMap<Contracts.IfmSnapshotConfigurationInfo, ProtoContracts.IfmSnapshotConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.IfmSnapshotConfigurationInfo, Contracts.IfmSnapshotConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.IfmSnapshotConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.IfmSnapshotItemDescriptorInfo, ProtoContracts.IfmSnapshotItemDescriptorInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.IfmSnapshotItemDescriptorInfo, Contracts.IfmSnapshotItemDescriptorInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, Contracts.IfmSnapshotItemDescriptorInfo>(MemberList.None);
      CreateMap<Contracts.MayakSnapshotAvailableItemInfo, ProtoContracts.MayakSnapshotAvailableItemInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.MayakSnapshotAvailableItemInfo, Contracts.MayakSnapshotAvailableItemInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotAvailableItemInfo, Contracts.MayakSnapshotAvailableItemInfo>(MemberList.None);
      CreateMap<Contracts.MayerAndCieDriverConfigurationInfo, ProtoContracts.MayerAndCieDriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.MayerAndCieDriverConfigurationInfo, Contracts.MayerAndCieDriverConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverConfigurationInfo, Contracts.MayerAndCieDriverConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.MayerAndCieDriverStructureInfo, ProtoContracts.MayerAndCieDriverStructureInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.MayerAndCieDriverStructureInfo, Contracts.MayerAndCieDriverStructureInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverStructureInfo, Contracts.MayerAndCieDriverStructureInfo>(MemberList.None);
      CreateMap<Contracts.MayerAndCieSnapshotConfigurationInfo, ProtoContracts.MayerAndCieSnapshotConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.MayerAndCieSnapshotConfigurationInfo, Contracts.MayerAndCieSnapshotConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.MayerAndCieSnapshotConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.MayerAndCieSnapshotItemDescriptorInfo, ProtoContracts.MayerAndCieSnapshotItemDescriptorInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.MayerAndCieSnapshotItemDescriptorInfo, Contracts.MayerAndCieSnapshotItemDescriptorInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, Contracts.MayerAndCieSnapshotItemDescriptorInfo>(MemberList.None);
      CreateMap<Contracts.MazakDriverConfigurationInfo, ProtoContracts.MazakDriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.MazakDriverConfigurationInfo, Contracts.MazakDriverConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverConfigurationInfo, Contracts.MazakDriverConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.MazakDriverStructureInfo, ProtoContracts.MazakDriverStructureInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.MazakDriverStructureInfo, Contracts.MazakDriverStructureInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverStructureInfo, Contracts.MazakDriverStructureInfo>(MemberList.None);
      CreateMap<Contracts.MazakSnapshotConfigurationInfo, ProtoContracts.MazakSnapshotConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.MazakSnapshotConfigurationInfo, Contracts.MazakSnapshotConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.MazakSnapshotConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.MazakSnapshotItemDescriptorInfo, ProtoContracts.MazakSnapshotItemDescriptorInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.MazakSnapshotItemDescriptorInfo, Contracts.MazakSnapshotItemDescriptorInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, Contracts.MazakSnapshotItemDescriptorInfo>(MemberList.None);
      CreateMap<Contracts.MitsubishiDriverConfigurationInfo, ProtoContracts.MitsubishiDriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.MitsubishiDriverConfigurationInfo, Contracts.MitsubishiDriverConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverConfigurationInfo, Contracts.MitsubishiDriverConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.MitsubishiDriverStructureInfo, ProtoContracts.MitsubishiDriverStructureInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.MitsubishiDriverStructureInfo, Contracts.MitsubishiDriverStructureInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverStructureInfo, Contracts.MitsubishiDriverStructureInfo>(MemberList.None);
      CreateMap<Contracts.MitsubishiSnapshotConfigurationInfo, ProtoContracts.MitsubishiSnapshotConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.MitsubishiSnapshotConfigurationInfo, Contracts.MitsubishiSnapshotConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.MitsubishiSnapshotConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.MitsubishiSnapshotItemDescriptorInfo, ProtoContracts.MitsubishiSnapshotItemDescriptorInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.MitsubishiSnapshotItemDescriptorInfo, Contracts.MitsubishiSnapshotItemDescriptorInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, Contracts.MitsubishiSnapshotItemDescriptorInfo>(MemberList.None);
      CreateMap<Contracts.MtConnectDriverConfigurationInfo, ProtoContracts.MtConnectDriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.MtConnectDriverConfigurationInfo, Contracts.MtConnectDriverConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverConfigurationInfo, Contracts.MtConnectDriverConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.MtConnectDriverStructureInfo, ProtoContracts.MtConnectDriverStructureInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.MtConnectDriverStructureInfo, Contracts.MtConnectDriverStructureInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverStructureInfo, Contracts.MtConnectDriverStructureInfo>(MemberList.None);
      CreateMap<Contracts.MtConnectSnapshotAvailableItemInfo, ProtoContracts.MtConnectSnapshotAvailableItemInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.MtConnectSnapshotAvailableItemInfo, Contracts.MtConnectSnapshotAvailableItemInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotAvailableItemInfo, Contracts.MtConnectSnapshotAvailableItemInfo>(MemberList.None);
      CreateMap<Contracts.MtConnectSnapshotConfigurationInfo, ProtoContracts.MtConnectSnapshotConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.MtConnectSnapshotConfigurationInfo, Contracts.MtConnectSnapshotConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.MtConnectSnapshotConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.MtConnectSnapshotItemDescriptorInfo, ProtoContracts.MtConnectSnapshotItemDescriptorInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.MtConnectSnapshotItemDescriptorInfo, Contracts.MtConnectSnapshotItemDescriptorInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, Contracts.MtConnectSnapshotItemDescriptorInfo>(MemberList.None);
      CreateMap<Contracts.MtConnectSubscriptionSnapshotConfigurationInfo, ProtoContracts.MtConnectSubscriptionSnapshotConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.MtConnectSubscriptionSnapshotConfigurationInfo, Contracts.MtConnectSubscriptionSnapshotConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.MtConnectSubscriptionSnapshotConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.OkumaDriverConfigurationInfo, ProtoContracts.OkumaDriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.OkumaDriverConfigurationInfo, Contracts.OkumaDriverConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverConfigurationInfo, Contracts.OkumaDriverConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.OkumaDriverStructureInfo, ProtoContracts.OkumaDriverStructureInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.OkumaDriverStructureInfo, Contracts.OkumaDriverStructureInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverStructureInfo, Contracts.OkumaDriverStructureInfo>(MemberList.None);
      CreateMap<Contracts.OkumaSnapshotAvailableItemInfo, ProtoContracts.OkumaSnapshotAvailableItemInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.OkumaSnapshotAvailableItemInfo, Contracts.OkumaSnapshotAvailableItemInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotAvailableItemInfo, Contracts.OkumaSnapshotAvailableItemInfo>(MemberList.None);
      CreateMap<Contracts.OkumaSnapshotConfigurationInfo, ProtoContracts.OkumaSnapshotConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.OkumaSnapshotConfigurationInfo, Contracts.OkumaSnapshotConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.OkumaSnapshotConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.OkumaSnapshotItemDescriptorInfo, ProtoContracts.OkumaSnapshotItemDescriptorInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.OkumaSnapshotItemDescriptorInfo, Contracts.OkumaSnapshotItemDescriptorInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, Contracts.OkumaSnapshotItemDescriptorInfo>(MemberList.None);
      CreateMap<Contracts.OkumaSubscriptionSnapshotConfigurationInfo, ProtoContracts.OkumaSubscriptionSnapshotConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.OkumaSubscriptionSnapshotConfigurationInfo, Contracts.OkumaSubscriptionSnapshotConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.OkumaSubscriptionSnapshotConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.OpcUaAnonymousIdentityConfig, ProtoContracts.OpcUaAnonymousIdentityConfig>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.OpcUaAnonymousIdentityConfig, Contracts.OpcUaAnonymousIdentityConfig>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.OpcUaUserIdentityConfig, Contracts.OpcUaAnonymousIdentityConfig>(MemberList.None);
      CreateMap<Contracts.OpcUaDriverConfigurationInfo, ProtoContracts.OpcUaDriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.OpcUaDriverConfigurationInfo, Contracts.OpcUaDriverConfigurationInfo>()
        .IncludeMembers(x => x.Base)
        .ForMember(x => x.KeepAliveToleranceDurationMs, x => x.Ignore());
      CreateMap<ProtoContracts.DriverConfigurationInfo, Contracts.OpcUaDriverConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.OpcUaDriverStructureInfo, ProtoContracts.OpcUaDriverStructureInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.OpcUaDriverStructureInfo, Contracts.OpcUaDriverStructureInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverStructureInfo, Contracts.OpcUaDriverStructureInfo>(MemberList.None);
      CreateMap<Contracts.OpcUaReadAsComplexTypeRule, ProtoContracts.OpcUaReadAsComplexTypeRule>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.OpcUaReadAsComplexTypeRule, Contracts.OpcUaReadAsComplexTypeRule>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.OpcUaReadRule, Contracts.OpcUaReadAsComplexTypeRule>(MemberList.None);
      CreateMap<Contracts.OpcUaReadByScriptRule, ProtoContracts.OpcUaReadByScriptRule>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.OpcUaReadByScriptRule, Contracts.OpcUaReadByScriptRule>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.OpcUaReadRule, Contracts.OpcUaReadByScriptRule>(MemberList.None);
      CreateMap<Contracts.OpcUaReadBySubscriptionRule, ProtoContracts.OpcUaReadBySubscriptionRule>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.OpcUaReadBySubscriptionRule, Contracts.OpcUaReadBySubscriptionRule>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.OpcUaReadRule, Contracts.OpcUaReadBySubscriptionRule>(MemberList.None);
      CreateMap<Contracts.OpcUaReadSkipRule, ProtoContracts.OpcUaReadSkipRule>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.OpcUaReadSkipRule, Contracts.OpcUaReadSkipRule>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.OpcUaReadRule, Contracts.OpcUaReadSkipRule>(MemberList.None);
      CreateMap<Contracts.OpcUaSnapshotConfigurationInfo, ProtoContracts.OpcUaSnapshotConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.OpcUaSnapshotConfigurationInfo, Contracts.OpcUaSnapshotConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.OpcUaSnapshotConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.OpcUaSnapshotItemDescriptorInfo, ProtoContracts.OpcUaSnapshotItemDescriptorInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.OpcUaSnapshotItemDescriptorInfo, Contracts.OpcUaSnapshotItemDescriptorInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, Contracts.OpcUaSnapshotItemDescriptorInfo>(MemberList.None);
      CreateMap<Contracts.OpcUaUserNameIdentityConfig, ProtoContracts.OpcUaUserNameIdentityConfig>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.OpcUaUserNameIdentityConfig, Contracts.OpcUaUserNameIdentityConfig>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.OpcUaUserIdentityConfig, Contracts.OpcUaUserNameIdentityConfig>(MemberList.None);
      CreateMap<Contracts.ProgramDownloadByDorsanexTransportConfig, ProtoContracts.ProgramDownloadByDorsanexTransportConfig>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.ProgramDownloadByDorsanexTransportConfig, Contracts.ProgramDownloadByDorsanexTransportConfig>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.ProgramDownloadConfigExtension, Contracts.ProgramDownloadByDorsanexTransportConfig>(MemberList.None);
      CreateMap<Contracts.ProgramDownloadByScriptConfig, ProtoContracts.ProgramDownloadByScriptConfig>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.ProgramDownloadByScriptConfig, Contracts.ProgramDownloadByScriptConfig>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.ProgramDownloadConfigExtension, Contracts.ProgramDownloadByScriptConfig>(MemberList.None);
      CreateMap<Contracts.ProgramDownloadByStateMachineConfig, ProtoContracts.ProgramDownloadByStateMachineConfig>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.ProgramDownloadByStateMachineConfig, Contracts.ProgramDownloadByStateMachineConfig>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.ProgramDownloadConfigExtension, Contracts.ProgramDownloadByStateMachineConfig>(MemberList.None);
      CreateMap<Contracts.ProgramDownloadByTemporaryFileTransferConfig, ProtoContracts.ProgramDownloadByTemporaryFileTransferConfig>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.ProgramDownloadByTemporaryFileTransferConfig, Contracts.ProgramDownloadByTemporaryFileTransferConfig>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.ProgramDownloadConfigExtension, Contracts.ProgramDownloadByTemporaryFileTransferConfig>(MemberList.None);
      CreateMap<Contracts.ProgramDownloadSkipConfig, ProtoContracts.ProgramDownloadSkipConfig>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.ProgramDownloadSkipConfig, Contracts.ProgramDownloadSkipConfig>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.ProgramDownloadConfigExtension, Contracts.ProgramDownloadSkipConfig>(MemberList.None);
      CreateMap<Contracts.ProgramRenameByScriptConfig, ProtoContracts.ProgramRenameByScriptConfig>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.ProgramRenameByScriptConfig, Contracts.ProgramRenameByScriptConfig>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.ProgramTransformConfigExtension, Contracts.ProgramRenameByScriptConfig>(MemberList.None);
      CreateMap<Contracts.ProgramRenameSkipConfig, ProtoContracts.ProgramRenameSkipConfig>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.ProgramRenameSkipConfig, Contracts.ProgramRenameSkipConfig>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.ProgramRenameConfigExtension, Contracts.ProgramRenameSkipConfig>(MemberList.None);
      CreateMap<Contracts.ProgramTransformByScriptConfig, ProtoContracts.ProgramTransformByScriptConfig>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.ProgramTransformByScriptConfig, Contracts.ProgramTransformByScriptConfig>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.ProgramTransformConfigExtension, Contracts.ProgramTransformByScriptConfig>(MemberList.None);
      CreateMap<Contracts.ProgramTransformSkipConfig, ProtoContracts.ProgramTransformSkipConfig>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.ProgramTransformSkipConfig, Contracts.ProgramTransformSkipConfig>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.ProgramTransformConfigExtension, Contracts.ProgramTransformSkipConfig>(MemberList.None);
      CreateMap<Contracts.ProgramUploadByScriptConfig, ProtoContracts.ProgramUploadByScriptConfig>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.ProgramUploadByScriptConfig, Contracts.ProgramUploadByScriptConfig>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.ProgramUploadConfigExtension, Contracts.ProgramUploadByScriptConfig>(MemberList.None);
      CreateMap<Contracts.ProgramUploadByStateMachineConfig, ProtoContracts.ProgramUploadByStateMachineConfig>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.ProgramUploadByStateMachineConfig, Contracts.ProgramUploadByStateMachineConfig>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.ProgramUploadConfigExtension, Contracts.ProgramUploadByStateMachineConfig>(MemberList.None);
      CreateMap<Contracts.ProgramUploadSkipConfig, ProtoContracts.ProgramUploadSkipConfig>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.ProgramUploadSkipConfig, Contracts.ProgramUploadSkipConfig>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.ProgramUploadConfigExtension, Contracts.ProgramUploadSkipConfig>(MemberList.None);
      CreateMap<Contracts.ScriptStateProviderInfo, ProtoContracts.ScriptStateProviderInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.ScriptStateProviderInfo, Contracts.ScriptStateProviderInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.StateProviderInfo, Contracts.ScriptStateProviderInfo>(MemberList.None);
      CreateMap<Contracts.SerialDetectRequestInfo, ProtoContracts.SerialDetectRequestInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.SerialDetectRequestInfo, Contracts.SerialDetectRequestInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DetectRequestInfo, Contracts.SerialDetectRequestInfo>(MemberList.None);
      CreateMap<Contracts.SiemensAdvancedRequestSnapshotConfigurationInfo, ProtoContracts.SiemensAdvancedRequestSnapshotConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.SiemensAdvancedRequestSnapshotConfigurationInfo, Contracts.SiemensAdvancedRequestSnapshotConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.SiemensAdvancedRequestSnapshotConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.SiemensAdvancedSnapshotItemDescriptorInfo, ProtoContracts.SiemensAdvancedSnapshotItemDescriptorInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.SiemensAdvancedSnapshotItemDescriptorInfo, Contracts.SiemensAdvancedSnapshotItemDescriptorInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, Contracts.SiemensAdvancedSnapshotItemDescriptorInfo>(MemberList.None);
      CreateMap<Contracts.SiemensAdvancedSubscriptionSnapshotConfigurationInfo, ProtoContracts.SiemensAdvancedSubscriptionSnapshotConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.SiemensAdvancedSubscriptionSnapshotConfigurationInfo, Contracts.SiemensAdvancedSubscriptionSnapshotConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.SiemensAdvancedSubscriptionSnapshotConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo, ProtoContracts.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo, Contracts.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, Contracts.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo>(MemberList.None);
      CreateMap<Contracts.SiemensDriverStructureInfo, ProtoContracts.SiemensDriverStructureInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.SiemensDriverStructureInfo, Contracts.SiemensDriverStructureInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverStructureInfo, Contracts.SiemensDriverStructureInfo>(MemberList.None);
      CreateMap<Contracts.SiemensOperateSl7DriverConfigurationInfo, ProtoContracts.SiemensOperateSl7DriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.SiemensOperateSl7DriverConfigurationInfo, Contracts.SiemensOperateSl7DriverConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverConfigurationInfo, Contracts.SiemensOperateSl7DriverConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.SiemensOperateSldDriverConfigurationInfo, ProtoContracts.SiemensOperateSldDriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.SiemensOperateSldDriverConfigurationInfo, Contracts.SiemensOperateSldDriverConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverConfigurationInfo, Contracts.SiemensOperateSldDriverConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.SiemensOperateSnapshotConfigurationInfo, ProtoContracts.SiemensOperateSnapshotConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.SiemensOperateSnapshotConfigurationInfo, Contracts.SiemensOperateSnapshotConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.SiemensOperateSnapshotConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.SiemensOperateSnapshotItemDescriptorInfo, ProtoContracts.SiemensOperateSnapshotItemDescriptorInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.SiemensOperateSnapshotItemDescriptorInfo, Contracts.SiemensOperateSnapshotItemDescriptorInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfo, Contracts.SiemensOperateSnapshotItemDescriptorInfo>(MemberList.None);
      CreateMap<Contracts.SiemensParameterSnapshotConfigurationInfo, ProtoContracts.SiemensParameterSnapshotConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.SiemensParameterSnapshotConfigurationInfo, Contracts.SiemensParameterSnapshotConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.SiemensParameterSnapshotConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.SiemensSnapshotAvailableItemInfo, ProtoContracts.SiemensSnapshotAvailableItemInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.SiemensSnapshotAvailableItemInfo, Contracts.SiemensSnapshotAvailableItemInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotAvailableItemInfo, Contracts.SiemensSnapshotAvailableItemInfo>(MemberList.None);
      CreateMap<Contracts.SimpleStateProviderInfo, ProtoContracts.SimpleStateProviderInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.SimpleStateProviderInfo, Contracts.SimpleStateProviderInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.StateProviderInfo, Contracts.SimpleStateProviderInfo>(MemberList.None);
      CreateMap<Contracts.StateScriptProviderSettingsInfo, ProtoContracts.StateScriptProviderSettingsInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.StateScriptProviderSettingsInfo, Contracts.StateScriptProviderSettingsInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.StateProviderBaseSettingsInfo, Contracts.StateScriptProviderSettingsInfo>(MemberList.None);
      CreateMap<Contracts.StateSimpleProviderSettingsInfo, ProtoContracts.StateSimpleProviderSettingsInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.StateSimpleProviderSettingsInfo, Contracts.StateSimpleProviderSettingsInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.StateProviderBaseSettingsInfo, Contracts.StateSimpleProviderSettingsInfo>(MemberList.None);
      CreateMap<Contracts.StateSnapshotTriggerInfo, ProtoContracts.StateSnapshotTriggerInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.StateSnapshotTriggerInfo, Contracts.StateSnapshotTriggerInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.StateTriggerInfo, Contracts.StateSnapshotTriggerInfo>(MemberList.None);
      CreateMap<Contracts.StateSnapshotTriggerSettingsInfo, ProtoContracts.StateSnapshotTriggerSettingsInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.StateSnapshotTriggerSettingsInfo, Contracts.StateSnapshotTriggerSettingsInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.StateTriggerBaseSettingsInfo, Contracts.StateSnapshotTriggerSettingsInfo>(MemberList.None);
      CreateMap<Contracts.StateStateTriggerInfo, ProtoContracts.StateStateTriggerInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.StateStateTriggerInfo, Contracts.StateStateTriggerInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.StateTriggerInfo, Contracts.StateStateTriggerInfo>(MemberList.None);
      CreateMap<Contracts.StateStateTriggerSettingsInfo, ProtoContracts.StateStateTriggerSettingsInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.StateStateTriggerSettingsInfo, Contracts.StateStateTriggerSettingsInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.StateTriggerBaseSettingsInfo, Contracts.StateStateTriggerSettingsInfo>(MemberList.None);
      CreateMap<Contracts.StateTimerTriggerInfo, ProtoContracts.StateTimerTriggerInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.StateTimerTriggerInfo, Contracts.StateTimerTriggerInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.StateTriggerInfo, Contracts.StateTimerTriggerInfo>(MemberList.None);
      CreateMap<Contracts.StateTimerTriggerSettingsInfo, ProtoContracts.StateTimerTriggerSettingsInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.StateTimerTriggerSettingsInfo, Contracts.StateTimerTriggerSettingsInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.StateTriggerBaseSettingsInfo, Contracts.StateTimerTriggerSettingsInfo>(MemberList.None);
      CreateMap<Contracts.StaticNodeConfig, ProtoContracts.StaticNodeConfig>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.StaticNodeConfig, Contracts.StaticNodeConfig>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.NodeConfig, Contracts.StaticNodeConfig>(MemberList.None);
      CreateMap<Contracts.VirtualDriverConfigurationInfo, ProtoContracts.VirtualDriverConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.VirtualDriverConfigurationInfo, Contracts.VirtualDriverConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverConfigurationInfo, Contracts.VirtualDriverConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.VirtualSnapshotConfigurationInfo, ProtoContracts.VirtualSnapshotConfigurationInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.VirtualSnapshotConfigurationInfo, Contracts.VirtualSnapshotConfigurationInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfo, Contracts.VirtualSnapshotConfigurationInfo>(MemberList.None);
      CreateMap<Contracts.VseDriverStructureInfo, ProtoContracts.VseDriverStructureInfo>()
        .ForMember(x => x.Base, x => x.MapFrom(y => y));
      CreateMap<ProtoContracts.VseDriverStructureInfo, Contracts.VseDriverStructureInfo>()
        .IncludeMembers(x => x.Base);
      CreateMap<ProtoContracts.DriverStructureInfo, Contracts.VseDriverStructureInfo>(MemberList.None);
    }

    /// <summary>
    /// The polymorphic members no other part of this profile converts: the set case of the OneOf
    /// wrapper names the concrete type, more derived types are tested first, and any other non-null
    /// instance travels in the base case.
    /// </summary>
    private void OneOfMapping()
    {
      CreateMap<Contracts.DetectRequestInfo, ProtoContracts.DetectRequestInfoOneOf>()
        .ConstructUsing((s, ctx) => s switch
          {
            Contracts.EthernetDetectRequestInfo v => new ProtoContracts.DetectRequestInfoOneOf { EthernetDetectRequestInfo = ctx.Mapper.Map<ProtoContracts.EthernetDetectRequestInfo>(v) },
            Contracts.SerialDetectRequestInfo v => new ProtoContracts.DetectRequestInfoOneOf { SerialDetectRequestInfo = ctx.Mapper.Map<ProtoContracts.SerialDetectRequestInfo>(v) },
            { } v => new ProtoContracts.DetectRequestInfoOneOf { DetectRequestInfo = ctx.Mapper.Map<ProtoContracts.DetectRequestInfo>(v) },
            _ => throw new NotImplementedException("Mapping 'base->OneOf' is not supported for type: DetectRequestInfo"),
          })
        .ForAllMembers(x => x.Ignore());
      CreateMap<ProtoContracts.DetectRequestInfoOneOf, Contracts.DetectRequestInfo>()
        .ConstructUsing((s, ctx) => s.ValueCase switch
          {
            ProtoContracts.DetectRequestInfoOneOf.ValueOneofCase.DetectRequestInfo => ctx.Mapper.Map<Contracts.DetectRequestInfo>(s.DetectRequestInfo),
            ProtoContracts.DetectRequestInfoOneOf.ValueOneofCase.EthernetDetectRequestInfo => ctx.Mapper.Map<Contracts.EthernetDetectRequestInfo>(s.EthernetDetectRequestInfo),
            ProtoContracts.DetectRequestInfoOneOf.ValueOneofCase.SerialDetectRequestInfo => ctx.Mapper.Map<Contracts.SerialDetectRequestInfo>(s.SerialDetectRequestInfo),
            _ => throw new NotImplementedException("Mapping OneOf->base is not supported for type: DetectRequestInfo"),
          })
        .ForAllMembers(x => x.Ignore());
      CreateMap<Contracts.SnapshotItemDescriptorInfo, ProtoContracts.SnapshotItemDescriptorInfoOneOf>()
        .ConstructUsing((s, ctx) => s switch
          {
            Contracts.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo v => new ProtoContracts.SnapshotItemDescriptorInfoOneOf { SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo = ctx.Mapper.Map<ProtoContracts.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo>(v) },
            Contracts.DockSnapshotItemDescriptorInfo v => new ProtoContracts.SnapshotItemDescriptorInfoOneOf { DockSnapshotItemDescriptorInfo = ctx.Mapper.Map<ProtoContracts.DockSnapshotItemDescriptorInfo>(v) },
            Contracts.DornierSnapshotItemDescriptorInfo v => new ProtoContracts.SnapshotItemDescriptorInfoOneOf { DornierSnapshotItemDescriptorInfo = ctx.Mapper.Map<ProtoContracts.DornierSnapshotItemDescriptorInfo>(v) },
            Contracts.FanucSnapshotItemDescriptorInfo v => new ProtoContracts.SnapshotItemDescriptorInfoOneOf { FanucSnapshotItemDescriptorInfo = ctx.Mapper.Map<ProtoContracts.FanucSnapshotItemDescriptorInfo>(v) },
            Contracts.HaasMnetSnapshotItemDescriptorInfo v => new ProtoContracts.SnapshotItemDescriptorInfoOneOf { HaasMnetSnapshotItemDescriptorInfo = ctx.Mapper.Map<ProtoContracts.HaasMnetSnapshotItemDescriptorInfo>(v) },
            Contracts.HaasNextGenerationSnapshotItemDescriptorInfo v => new ProtoContracts.SnapshotItemDescriptorInfoOneOf { HaasNextGenerationSnapshotItemDescriptorInfo = ctx.Mapper.Map<ProtoContracts.HaasNextGenerationSnapshotItemDescriptorInfo>(v) },
            Contracts.HaasSerialSnapshotItemDescriptorInfo v => new ProtoContracts.SnapshotItemDescriptorInfoOneOf { HaasSerialSnapshotItemDescriptorInfo = ctx.Mapper.Map<ProtoContracts.HaasSerialSnapshotItemDescriptorInfo>(v) },
            Contracts.IfmSnapshotItemDescriptorInfo v => new ProtoContracts.SnapshotItemDescriptorInfoOneOf { IfmSnapshotItemDescriptorInfo = ctx.Mapper.Map<ProtoContracts.IfmSnapshotItemDescriptorInfo>(v) },
            Contracts.MayerAndCieSnapshotItemDescriptorInfo v => new ProtoContracts.SnapshotItemDescriptorInfoOneOf { MayerAndCieSnapshotItemDescriptorInfo = ctx.Mapper.Map<ProtoContracts.MayerAndCieSnapshotItemDescriptorInfo>(v) },
            Contracts.MazakSnapshotItemDescriptorInfo v => new ProtoContracts.SnapshotItemDescriptorInfoOneOf { MazakSnapshotItemDescriptorInfo = ctx.Mapper.Map<ProtoContracts.MazakSnapshotItemDescriptorInfo>(v) },
            Contracts.MitsubishiSnapshotItemDescriptorInfo v => new ProtoContracts.SnapshotItemDescriptorInfoOneOf { MitsubishiSnapshotItemDescriptorInfo = ctx.Mapper.Map<ProtoContracts.MitsubishiSnapshotItemDescriptorInfo>(v) },
            Contracts.MtConnectSnapshotItemDescriptorInfo v => new ProtoContracts.SnapshotItemDescriptorInfoOneOf { MtConnectSnapshotItemDescriptorInfo = ctx.Mapper.Map<ProtoContracts.MtConnectSnapshotItemDescriptorInfo>(v) },
            Contracts.OkumaSnapshotItemDescriptorInfo v => new ProtoContracts.SnapshotItemDescriptorInfoOneOf { OkumaSnapshotItemDescriptorInfo = ctx.Mapper.Map<ProtoContracts.OkumaSnapshotItemDescriptorInfo>(v) },
            Contracts.OpcUaSnapshotItemDescriptorInfo v => new ProtoContracts.SnapshotItemDescriptorInfoOneOf { OpcUaSnapshotItemDescriptorInfo = ctx.Mapper.Map<ProtoContracts.OpcUaSnapshotItemDescriptorInfo>(v) },
            Contracts.SiemensAdvancedSnapshotItemDescriptorInfo v => new ProtoContracts.SnapshotItemDescriptorInfoOneOf { SiemensAdvancedSnapshotItemDescriptorInfo = ctx.Mapper.Map<ProtoContracts.SiemensAdvancedSnapshotItemDescriptorInfo>(v) },
            Contracts.SiemensOperateSnapshotItemDescriptorInfo v => new ProtoContracts.SnapshotItemDescriptorInfoOneOf { SiemensOperateSnapshotItemDescriptorInfo = ctx.Mapper.Map<ProtoContracts.SiemensOperateSnapshotItemDescriptorInfo>(v) },
            { } v => new ProtoContracts.SnapshotItemDescriptorInfoOneOf { SnapshotItemDescriptorInfo = ctx.Mapper.Map<ProtoContracts.SnapshotItemDescriptorInfo>(v) },
            _ => throw new NotImplementedException("Mapping 'base->OneOf' is not supported for type: SnapshotItemDescriptorInfo"),
          })
        .ForAllMembers(x => x.Ignore());
      CreateMap<ProtoContracts.SnapshotItemDescriptorInfoOneOf, Contracts.SnapshotItemDescriptorInfo>()
        .ConstructUsing((s, ctx) => s.ValueCase switch
          {
            ProtoContracts.SnapshotItemDescriptorInfoOneOf.ValueOneofCase.SnapshotItemDescriptorInfo => ctx.Mapper.Map<Contracts.SnapshotItemDescriptorInfo>(s.SnapshotItemDescriptorInfo),
            ProtoContracts.SnapshotItemDescriptorInfoOneOf.ValueOneofCase.DockSnapshotItemDescriptorInfo => ctx.Mapper.Map<Contracts.DockSnapshotItemDescriptorInfo>(s.DockSnapshotItemDescriptorInfo),
            ProtoContracts.SnapshotItemDescriptorInfoOneOf.ValueOneofCase.DornierSnapshotItemDescriptorInfo => ctx.Mapper.Map<Contracts.DornierSnapshotItemDescriptorInfo>(s.DornierSnapshotItemDescriptorInfo),
            ProtoContracts.SnapshotItemDescriptorInfoOneOf.ValueOneofCase.FanucSnapshotItemDescriptorInfo => ctx.Mapper.Map<Contracts.FanucSnapshotItemDescriptorInfo>(s.FanucSnapshotItemDescriptorInfo),
            ProtoContracts.SnapshotItemDescriptorInfoOneOf.ValueOneofCase.HaasMnetSnapshotItemDescriptorInfo => ctx.Mapper.Map<Contracts.HaasMnetSnapshotItemDescriptorInfo>(s.HaasMnetSnapshotItemDescriptorInfo),
            ProtoContracts.SnapshotItemDescriptorInfoOneOf.ValueOneofCase.HaasNextGenerationSnapshotItemDescriptorInfo => ctx.Mapper.Map<Contracts.HaasNextGenerationSnapshotItemDescriptorInfo>(s.HaasNextGenerationSnapshotItemDescriptorInfo),
            ProtoContracts.SnapshotItemDescriptorInfoOneOf.ValueOneofCase.HaasSerialSnapshotItemDescriptorInfo => ctx.Mapper.Map<Contracts.HaasSerialSnapshotItemDescriptorInfo>(s.HaasSerialSnapshotItemDescriptorInfo),
            ProtoContracts.SnapshotItemDescriptorInfoOneOf.ValueOneofCase.IfmSnapshotItemDescriptorInfo => ctx.Mapper.Map<Contracts.IfmSnapshotItemDescriptorInfo>(s.IfmSnapshotItemDescriptorInfo),
            ProtoContracts.SnapshotItemDescriptorInfoOneOf.ValueOneofCase.MayerAndCieSnapshotItemDescriptorInfo => ctx.Mapper.Map<Contracts.MayerAndCieSnapshotItemDescriptorInfo>(s.MayerAndCieSnapshotItemDescriptorInfo),
            ProtoContracts.SnapshotItemDescriptorInfoOneOf.ValueOneofCase.MazakSnapshotItemDescriptorInfo => ctx.Mapper.Map<Contracts.MazakSnapshotItemDescriptorInfo>(s.MazakSnapshotItemDescriptorInfo),
            ProtoContracts.SnapshotItemDescriptorInfoOneOf.ValueOneofCase.MitsubishiSnapshotItemDescriptorInfo => ctx.Mapper.Map<Contracts.MitsubishiSnapshotItemDescriptorInfo>(s.MitsubishiSnapshotItemDescriptorInfo),
            ProtoContracts.SnapshotItemDescriptorInfoOneOf.ValueOneofCase.MtConnectSnapshotItemDescriptorInfo => ctx.Mapper.Map<Contracts.MtConnectSnapshotItemDescriptorInfo>(s.MtConnectSnapshotItemDescriptorInfo),
            ProtoContracts.SnapshotItemDescriptorInfoOneOf.ValueOneofCase.OkumaSnapshotItemDescriptorInfo => ctx.Mapper.Map<Contracts.OkumaSnapshotItemDescriptorInfo>(s.OkumaSnapshotItemDescriptorInfo),
            ProtoContracts.SnapshotItemDescriptorInfoOneOf.ValueOneofCase.OpcUaSnapshotItemDescriptorInfo => ctx.Mapper.Map<Contracts.OpcUaSnapshotItemDescriptorInfo>(s.OpcUaSnapshotItemDescriptorInfo),
            ProtoContracts.SnapshotItemDescriptorInfoOneOf.ValueOneofCase.SiemensAdvancedSnapshotItemDescriptorInfo => ctx.Mapper.Map<Contracts.SiemensAdvancedSnapshotItemDescriptorInfo>(s.SiemensAdvancedSnapshotItemDescriptorInfo),
            ProtoContracts.SnapshotItemDescriptorInfoOneOf.ValueOneofCase.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo => ctx.Mapper.Map<Contracts.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo>(s.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo),
            ProtoContracts.SnapshotItemDescriptorInfoOneOf.ValueOneofCase.SiemensOperateSnapshotItemDescriptorInfo => ctx.Mapper.Map<Contracts.SiemensOperateSnapshotItemDescriptorInfo>(s.SiemensOperateSnapshotItemDescriptorInfo),
            _ => throw new NotImplementedException("Mapping OneOf->base is not supported for type: SnapshotItemDescriptorInfo"),
          })
        .ForAllMembers(x => x.Ignore());
      CreateMap<Contracts.OpcUaUserIdentityConfig, ProtoContracts.OpcUaUserIdentityConfigOneOf>()
        .ConstructUsing((s, ctx) => s switch
          {
            Contracts.OpcUaAnonymousIdentityConfig v => new ProtoContracts.OpcUaUserIdentityConfigOneOf { OpcUaAnonymousIdentityConfig = ctx.Mapper.Map<ProtoContracts.OpcUaAnonymousIdentityConfig>(v) },
            Contracts.OpcUaUserNameIdentityConfig v => new ProtoContracts.OpcUaUserIdentityConfigOneOf { OpcUaUserNameIdentityConfig = ctx.Mapper.Map<ProtoContracts.OpcUaUserNameIdentityConfig>(v) },
            { } v => new ProtoContracts.OpcUaUserIdentityConfigOneOf { OpcUaUserIdentityConfig = ctx.Mapper.Map<ProtoContracts.OpcUaUserIdentityConfig>(v) },
            _ => throw new NotImplementedException("Mapping 'base->OneOf' is not supported for type: OpcUaUserIdentityConfig"),
          })
        .ForAllMembers(x => x.Ignore());
      CreateMap<ProtoContracts.OpcUaUserIdentityConfigOneOf, Contracts.OpcUaUserIdentityConfig>()
        .ConstructUsing((s, ctx) => s.ValueCase switch
          {
            ProtoContracts.OpcUaUserIdentityConfigOneOf.ValueOneofCase.OpcUaUserIdentityConfig => ctx.Mapper.Map<Contracts.OpcUaUserIdentityConfig>(s.OpcUaUserIdentityConfig),
            ProtoContracts.OpcUaUserIdentityConfigOneOf.ValueOneofCase.OpcUaAnonymousIdentityConfig => ctx.Mapper.Map<Contracts.OpcUaAnonymousIdentityConfig>(s.OpcUaAnonymousIdentityConfig),
            ProtoContracts.OpcUaUserIdentityConfigOneOf.ValueOneofCase.OpcUaUserNameIdentityConfig => ctx.Mapper.Map<Contracts.OpcUaUserNameIdentityConfig>(s.OpcUaUserNameIdentityConfig),
            _ => throw new NotImplementedException("Mapping OneOf->base is not supported for type: OpcUaUserIdentityConfig"),
          })
        .ForAllMembers(x => x.Ignore());
      CreateMap<Contracts.DeviceAvailabilityConfigExtension, ProtoContracts.DeviceAvailabilityConfigExtensionOneOf>()
        .ConstructUsing((s, ctx) => s switch
          {
            Contracts.DeviceAvailabilityByConnectedConfig v => new ProtoContracts.DeviceAvailabilityConfigExtensionOneOf { DeviceAvailabilityByConnectedConfig = ctx.Mapper.Map<ProtoContracts.DeviceAvailabilityByConnectedConfig>(v) },
            Contracts.DeviceAvailabilityByScriptConfig v => new ProtoContracts.DeviceAvailabilityConfigExtensionOneOf { DeviceAvailabilityByScriptConfig = ctx.Mapper.Map<ProtoContracts.DeviceAvailabilityByScriptConfig>(v) },
            Contracts.DeviceAvailabilityByStateMachineConfig v => new ProtoContracts.DeviceAvailabilityConfigExtensionOneOf { DeviceAvailabilityByStateMachineConfig = ctx.Mapper.Map<ProtoContracts.DeviceAvailabilityByStateMachineConfig>(v) },
            { } v => new ProtoContracts.DeviceAvailabilityConfigExtensionOneOf { DeviceAvailabilityConfigExtension = ctx.Mapper.Map<ProtoContracts.DeviceAvailabilityConfigExtension>(v) },
            _ => throw new NotImplementedException("Mapping 'base->OneOf' is not supported for type: DeviceAvailabilityConfigExtension"),
          })
        .ForAllMembers(x => x.Ignore());
      CreateMap<ProtoContracts.DeviceAvailabilityConfigExtensionOneOf, Contracts.DeviceAvailabilityConfigExtension>()
        .ConstructUsing((s, ctx) => s.ValueCase switch
          {
            ProtoContracts.DeviceAvailabilityConfigExtensionOneOf.ValueOneofCase.DeviceAvailabilityConfigExtension => ctx.Mapper.Map<Contracts.DeviceAvailabilityConfigExtension>(s.DeviceAvailabilityConfigExtension),
            ProtoContracts.DeviceAvailabilityConfigExtensionOneOf.ValueOneofCase.DeviceAvailabilityByConnectedConfig => ctx.Mapper.Map<Contracts.DeviceAvailabilityByConnectedConfig>(s.DeviceAvailabilityByConnectedConfig),
            ProtoContracts.DeviceAvailabilityConfigExtensionOneOf.ValueOneofCase.DeviceAvailabilityByScriptConfig => ctx.Mapper.Map<Contracts.DeviceAvailabilityByScriptConfig>(s.DeviceAvailabilityByScriptConfig),
            ProtoContracts.DeviceAvailabilityConfigExtensionOneOf.ValueOneofCase.DeviceAvailabilityByStateMachineConfig => ctx.Mapper.Map<Contracts.DeviceAvailabilityByStateMachineConfig>(s.DeviceAvailabilityByStateMachineConfig),
            _ => throw new NotImplementedException("Mapping OneOf->base is not supported for type: DeviceAvailabilityConfigExtension"),
          })
        .ForAllMembers(x => x.Ignore());
      CreateMap<ProtoContracts.SnapshotConfigurationBaseInfoOneOf, Contracts.SnapshotConfigurationBaseInfo>()
        .ConstructUsing((s, ctx) => s.ValueCase switch
          {
            ProtoContracts.SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.SnapshotConfigurationBaseInfo => ctx.Mapper.Map<Contracts.SnapshotConfigurationBaseInfo>(s.SnapshotConfigurationBaseInfo),
            ProtoContracts.SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.OpcUaSnapshotConfigurationInfo => ctx.Mapper.Map<Contracts.OpcUaSnapshotConfigurationInfo>(s.OpcUaSnapshotConfigurationInfo),
            ProtoContracts.SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.DornierSnapshotConfigurationInfo => ctx.Mapper.Map<Contracts.DornierSnapshotConfigurationInfo>(s.DornierSnapshotConfigurationInfo),
            ProtoContracts.SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.FanucSnapshotConfigurationInfo => ctx.Mapper.Map<Contracts.FanucSnapshotConfigurationInfo>(s.FanucSnapshotConfigurationInfo),
            ProtoContracts.SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.HaasMnetSnapshotConfigurationInfo => ctx.Mapper.Map<Contracts.HaasMnetSnapshotConfigurationInfo>(s.HaasMnetSnapshotConfigurationInfo),
            ProtoContracts.SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.HaasNextGenerationSnapshotConfigurationInfo => ctx.Mapper.Map<Contracts.HaasNextGenerationSnapshotConfigurationInfo>(s.HaasNextGenerationSnapshotConfigurationInfo),
            ProtoContracts.SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.HaasSerialSnapshotConfigurationInfo => ctx.Mapper.Map<Contracts.HaasSerialSnapshotConfigurationInfo>(s.HaasSerialSnapshotConfigurationInfo),
            ProtoContracts.SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.IfmSnapshotConfigurationInfo => ctx.Mapper.Map<Contracts.IfmSnapshotConfigurationInfo>(s.IfmSnapshotConfigurationInfo),
            ProtoContracts.SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.MayerAndCieSnapshotConfigurationInfo => ctx.Mapper.Map<Contracts.MayerAndCieSnapshotConfigurationInfo>(s.MayerAndCieSnapshotConfigurationInfo),
            ProtoContracts.SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.MazakSnapshotConfigurationInfo => ctx.Mapper.Map<Contracts.MazakSnapshotConfigurationInfo>(s.MazakSnapshotConfigurationInfo),
            ProtoContracts.SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.MitsubishiSnapshotConfigurationInfo => ctx.Mapper.Map<Contracts.MitsubishiSnapshotConfigurationInfo>(s.MitsubishiSnapshotConfigurationInfo),
            ProtoContracts.SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.MtConnectSnapshotConfigurationInfo => ctx.Mapper.Map<Contracts.MtConnectSnapshotConfigurationInfo>(s.MtConnectSnapshotConfigurationInfo),
            ProtoContracts.SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.MtConnectSubscriptionSnapshotConfigurationInfo => ctx.Mapper.Map<Contracts.MtConnectSubscriptionSnapshotConfigurationInfo>(s.MtConnectSubscriptionSnapshotConfigurationInfo),
            ProtoContracts.SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.OkumaSnapshotConfigurationInfo => ctx.Mapper.Map<Contracts.OkumaSnapshotConfigurationInfo>(s.OkumaSnapshotConfigurationInfo),
            ProtoContracts.SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.OkumaSubscriptionSnapshotConfigurationInfo => ctx.Mapper.Map<Contracts.OkumaSubscriptionSnapshotConfigurationInfo>(s.OkumaSubscriptionSnapshotConfigurationInfo),
            ProtoContracts.SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.SiemensAdvancedRequestSnapshotConfigurationInfo => ctx.Mapper.Map<Contracts.SiemensAdvancedRequestSnapshotConfigurationInfo>(s.SiemensAdvancedRequestSnapshotConfigurationInfo),
            ProtoContracts.SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.SiemensAdvancedSubscriptionSnapshotConfigurationInfo => ctx.Mapper.Map<Contracts.SiemensAdvancedSubscriptionSnapshotConfigurationInfo>(s.SiemensAdvancedSubscriptionSnapshotConfigurationInfo),
            ProtoContracts.SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.SiemensOperateSnapshotConfigurationInfo => ctx.Mapper.Map<Contracts.SiemensOperateSnapshotConfigurationInfo>(s.SiemensOperateSnapshotConfigurationInfo),
            ProtoContracts.SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.SiemensParameterSnapshotConfigurationInfo => ctx.Mapper.Map<Contracts.SiemensParameterSnapshotConfigurationInfo>(s.SiemensParameterSnapshotConfigurationInfo),
            ProtoContracts.SnapshotConfigurationBaseInfoOneOf.ValueOneofCase.VirtualSnapshotConfigurationInfo => ctx.Mapper.Map<Contracts.VirtualSnapshotConfigurationInfo>(s.VirtualSnapshotConfigurationInfo),
            _ => throw new NotImplementedException("Mapping OneOf->base is not supported for type: SnapshotConfigurationBaseInfo"),
          })
        .ForAllMembers(x => x.Ignore());
    }
}
