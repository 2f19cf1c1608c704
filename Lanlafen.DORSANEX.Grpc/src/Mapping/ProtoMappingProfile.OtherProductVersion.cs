/*
 * Registers AutoMapper maps that convert snapshot descriptors, state providers, state triggers,
 * bad statefull values and detect requests between the domain contract types and their gRPC
 * protobuf messages. From contract to proto, each derived contract type maps to a proto wrapper
 * whose nested base message is filled by mapping the whole source object again, so the shared
 * fields travel inside that nested message. From proto back to contract, each derived contract
 * type is built from the proto base message alone, and members that message does not carry are
 * ignored. Detect requests come in ethernet, serial and plain forms: they are packed into a
 * protobuf oneof by runtime type and unpacked by whichever case is set.
 */
using System;
using System.IO.Ports;
using AutoMapper;
using DORSANEX.Core.Localization;
using DORSANEX.Driver.Hvn.V1.States;
using Google.Protobuf.WellKnownTypes;
using Newtonsoft.Json;
using Lanlafen.DORSANEX.Common;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Contracts.Data;
using IMessage = Google.Protobuf.IMessage;
using Any = Google.Protobuf.WellKnownTypes.Any;
using BindingOptions = Lanlafen.DORSANEX.Contracts.BindingOptions;
using DayOfWeek = Lanlafen.DORSANEX.Contracts.DayOfWeek;
using DetectedCommunicationDevice = Lanlafen.DORSANEX.Contracts.DetectedCommunicationDevice;
using Driver = Lanlafen.DORSANEX.Contracts.Data.Driver;
using DriverBindingStatus = Lanlafen.DORSANEX.Contracts.DriverBindingStatus;
using DriverCommunicationStatus = Lanlafen.DORSANEX.Contracts.DriverCommunicationStatus;
using DriverDescriptor = Lanlafen.DORSANEX.Contracts.Data.DriverDescriptor;
using DriverEvent = Lanlafen.DORSANEX.Contracts.DriverEvent;
using DriverManagerConnectionStatusChanged = Lanlafen.DORSANEX.Contracts.DriverManagerConnectionStatusChanged;
using DriverManagerMessage = Lanlafen.DORSANEX.Contracts.DriverManagerMessage;
using DriverManagerMessageType = Lanlafen.DORSANEX.Contracts.DriverManagerMessageType;
using DriverManagerStatus = Lanlafen.DORSANEX.Contracts.DriverManagerStatus;
using DriverPublishingStatus = Lanlafen.DORSANEX.Contracts.DriverPublishingStatus;
using DriverServerStatusResponse = Lanlafen.DORSANEX.Contracts.DriverServerStatusResponse;
using DriverSoftware = Lanlafen.DORSANEX.Contracts.DriverSoftware;
using DriverSoftwareVersioning = Lanlafen.DORSANEX.Contracts.DriverSoftwareVersioning;
using DriverState = Lanlafen.DORSANEX.Contracts.DriverState;
using DriverStatus = Lanlafen.DORSANEX.Contracts.DriverStatus;
using DriverType = Lanlafen.DORSANEX.Contracts.Data.DriverType;
using Equipment = Lanlafen.DORSANEX.Contracts.Data.Equipment;
using EquipmentDescriptor = Lanlafen.DORSANEX.Contracts.Data.EquipmentDescriptor;
using EquipmentStatus = Lanlafen.DORSANEX.Contracts.EquipmentStatus;
using FromValueToValueCurve = Lanlafen.DORSANEX.Contracts.FromValueToValueCurve;
using IRegisterPropertyMetadataInfo = Lanlafen.DORSANEX.Contracts.IRegisterPropertyMetadataInfo;
using MemoryBlockType = Lanlafen.DORSANEX.Common.MemoryBlockType;
using OpcUaReadRule = Lanlafen.DORSANEX.Contracts.OpcUaReadRule;
using OpcUaSnapshotItem = Lanlafen.DORSANEX.Contracts.OpcUaSnapshotItem;
using OpcUaSnapshotItemDescriptorInfo = Lanlafen.DORSANEX.Contracts.OpcUaSnapshotItemDescriptorInfo;
using OpcUaUserDefinedSnapshotItem = Lanlafen.DORSANEX.Contracts.OpcUaUserDefinedSnapshotItem;
using OpcUaUserDefinedSnapshotItemDescriptorInfo = Lanlafen.DORSANEX.Contracts.OpcUaUserDefinedSnapshotItemDescriptorInfo;
using OperateDataTypes = Lanlafen.DORSANEX.Contracts.OperateDataTypes;
using PositionType = Lanlafen.DORSANEX.Contracts.PositionType;
using ProposalEquipmentType = Lanlafen.DORSANEX.Contracts.ProposalEquipmentType;
using RegisterAccessMode = Lanlafen.DORSANEX.Contracts.RegisterAccessMode;
using RegisterValueType = Lanlafen.DORSANEX.Contracts.RegisterValueType;
using SerialDetectRequestInfo = Lanlafen.DORSANEX.Contracts.SerialDetectRequestInfo;
using SiemensAdvancedSnapshotItem = Lanlafen.DORSANEX.Contracts.SiemensAdvancedSnapshotItem;
using SiemensAdvancedSnapshotItemDescriptorInfo = Lanlafen.DORSANEX.Contracts.SiemensAdvancedSnapshotItemDescriptorInfo;
using SiemensAdvancedUserDefinedSnapshotItem = Lanlafen.DORSANEX.Contracts.SiemensAdvancedUserDefinedSnapshotItem;
using SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo = Lanlafen.DORSANEX.Contracts.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo;
using SiemensAdvancedUserDefinedSnapshotItemValueType = Lanlafen.DORSANEX.Contracts.SiemensAdvancedUserDefinedSnapshotItemValueType;
using SiemensOperateSnapshotItem = Lanlafen.DORSANEX.Contracts.SiemensOperateSnapshotItem;
using SiemensOperateSnapshotItemDescriptorInfo = Lanlafen.DORSANEX.Contracts.SiemensOperateSnapshotItemDescriptorInfo;
using SnapshotDeviceInfo = Lanlafen.DORSANEX.Contracts.SnapshotDeviceInfo;
using SnapshotItemValueType = Lanlafen.DORSANEX.Contracts.SnapshotItemValueType;
using SnapshotSourceInfo = Lanlafen.DORSANEX.Contracts.SnapshotSourceInfo;
using SnapshotStatus = Lanlafen.DORSANEX.Contracts.SnapshotStatus;
using StatefullSnapshotInvalidFormatException = Lanlafen.DORSANEX.Contracts.StatefullSnapshotInvalidFormatException;
using StateProviderBaseSettingsInfo = Lanlafen.DORSANEX.Contracts.StateProviderBaseSettingsInfo;
using StateSimpleProviderSettingsInfo = Lanlafen.DORSANEX.Contracts.StateSimpleProviderSettingsInfo;
using StateSnapshotTriggerSettingsInfo = Lanlafen.DORSANEX.Contracts.StateSnapshotTriggerSettingsInfo;
using StateStateTriggerSettingsInfo = Lanlafen.DORSANEX.Contracts.StateStateTriggerSettingsInfo;
using SubnetInterface = Lanlafen.DORSANEX.Contracts.SubnetInterface;
using TimeSpan = System.TimeSpan;
using TreePath = Lanlafen.DORSANEX.Contracts.TreePath;
using TriggerSourceType = Lanlafen.DORSANEX.Contracts.TriggerSourceType;
using StateProviderInfo = Lanlafen.DORSANEX.Grpc.ProtoContracts.StateProviderInfo;
using StateScriptProviderSettingsInfo = Lanlafen.DORSANEX.Contracts.StateScriptProviderSettingsInfo;
using BadStatefullValue = Lanlafen.DORSANEX.Contracts.BadStatefullValue;
using DetectRequestInfoOneOf = Lanlafen.DORSANEX.Grpc.ProtoContracts.DetectRequestInfoOneOf;
using DetectRequestInfo = Lanlafen.DORSANEX.Contracts.DetectRequestInfo;
using EthernetDetectRequestInfo = Lanlafen.DORSANEX.Contracts.EthernetDetectRequestInfo;
using NameSnapshotItemPairSettingsInfo = Lanlafen.DORSANEX.Contracts.NameSnapshotItemPairSettingsInfo;
using ScriptStateProviderInfo = Lanlafen.DORSANEX.Contracts.ScriptStateProviderInfo;
using SimpleStateProviderInfo = Lanlafen.DORSANEX.Contracts.SimpleStateProviderInfo;
using SnapshotConfigurationBaseInfo = Lanlafen.DORSANEX.Contracts.SnapshotConfigurationBaseInfo;
using StateSnapshotTriggerInfo = Lanlafen.DORSANEX.Contracts.StateSnapshotTriggerInfo;
using StateStateTriggerInfo = Lanlafen.DORSANEX.Contracts.StateStateTriggerInfo;
using StateTimerTriggerInfo = Lanlafen.DORSANEX.Contracts.StateTimerTriggerInfo;
using StateTriggerBaseSettingsInfo = Lanlafen.DORSANEX.Contracts.StateTriggerBaseSettingsInfo;
using StateTriggerInfo = Lanlafen.DORSANEX.Contracts.StateTriggerInfo;
using StatefullValue = Lanlafen.DORSANEX.Grpc.ProtoContracts.StatefullValue;

namespace Lanlafen.DORSANEX.Grpc.Mapping {
    public partial class ProtoMappingProfile : Profile {
        /// <summary>
        /// AutoMapper resolves these maps when the configuration is built, not in the order they
        /// are registered, so a MapFrom(y =&gt; y) below can use a map to the nested base message
        /// that is registered elsewhere in the profile configuration.
        /// </summary>
        public ProtoMappingProfile()
        {


            // Builds the OPC UA descriptor contract from the proto base descriptor alone. The
            // dependency indices, value sources, read rules, ReadOnlyOnce and TreePath are
            // ignored, so after mapping they keep whatever the newly constructed contract object
            // starts with; code that needs them must set them afterwards. Ignoring them also stops
            // AutoMapper's configuration check from reporting them as unmapped destination
            // members.
            CreateMap<
                    Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfo,
                    Lanlafen.DORSANEX.Contracts.OpcUaSnapshotItemDescriptorInfo>()
                .ForMember(cfg => cfg.DependOnSnapshotItemIndex, cfg => cfg.Ignore())
                .ForMember(cfg => cfg.DependedSnapshotItemIndex, cfg => cfg.Ignore())
                .ForMember(cfg => cfg.DependentSnapshotItemIndex, cfg => cfg.Ignore())
                .ForMember(
                    cfg => cfg.ValueSources,
                    cfg => cfg.Ignore())
                .ForMember(cfg => cfg.ReadRules, cfg => cfg.Ignore())
                .ForMember(cfg => cfg.ReadOnlyOnce, cfg => cfg.Ignore())
                .ForMember(
                    cfg => cfg.TreePath,
                    cfg => cfg.Ignore());

            // MapFrom(y => y) passes the entire contract object as the source for the nested
            // SnapshotItemDescriptorInfo message, so AutoMapper looks up a map from this contract
            // type, or a base type it inherits from, to the proto base descriptor and runs it to
            // fill the shared fields.
            CreateMap<
                    Lanlafen.DORSANEX.Contracts.SiemensAdvancedSnapshotItemDescriptorInfo,
                    Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensAdvancedSnapshotItemDescriptorInfo>()
                .ForMember(
                    x => x.SnapshotItemDescriptorInfo,
                    x => x.MapFrom(y => y));
            // The reverse direction starts from the proto base descriptor, not from the Siemens
            // advanced wrapper, so a caller maps the wrapper's SnapshotItemDescriptorInfo field.
            // Only TreePath is excluded; every other destination member is matched by name against
            // the base message.
            CreateMap<
                Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfo,
                    Lanlafen.DORSANEX.Contracts.SiemensAdvancedSnapshotItemDescriptorInfo>()
                .ForMember(
                    cfg => cfg.TreePath,
                    cfg => cfg.Ignore());

            // Same wrapper pattern as the advanced descriptor: the user-defined contract is mapped
            // whole into the nested base descriptor message.
            CreateMap<
                    Lanlafen.DORSANEX.Contracts.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo,
                    Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo>()
                .ForMember(
                    x => x.SnapshotItemDescriptorInfo,
                    x => x.MapFrom(y => y));
            // DataType and the complete reading and writing formats have no counterpart in the
            // base descriptor, so they are ignored with TreePath and keep their initial values on
            // the new contract object.
            CreateMap<
                    Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfo,
                    Lanlafen.DORSANEX.Contracts.SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo>()
                .ForMember(cfg => cfg.DataType, cfg => cfg.Ignore())
                .ForMember(cfg => cfg.CompleteReadingFormat, cfg => cfg.Ignore())
                .ForMember(cfg => cfg.CompleteWritingFormat, cfg => cfg.Ignore())
                .ForMember(cfg => cfg.TreePath, cfg => cfg.Ignore());

            // Operate descriptors use the same wrapper pattern, with the whole contract mapped
            // into the nested base descriptor.
            CreateMap<
                    Lanlafen.DORSANEX.Contracts.SiemensOperateSnapshotItemDescriptorInfo,
                    Lanlafen.DORSANEX.Grpc.ProtoContracts.SiemensOperateSnapshotItemDescriptorInfo>()
                .ForMember(
                    x => x.SnapshotItemDescriptorInfo,
                    x => x.MapFrom(y => y));
            // Only TreePath is ignored, as in the advanced descriptor map; the remaining members
            // come by name from the proto base descriptor.
            CreateMap<
                    Lanlafen.DORSANEX.Grpc.ProtoContracts.SnapshotItemDescriptorInfo,
                    Lanlafen.DORSANEX.Contracts.SiemensOperateSnapshotItemDescriptorInfo>()
                .ForMember(
                    cfg => cfg.TreePath,
                    cfg => cfg.Ignore());

            // The nested StatefullValue message is filled from the entire bad value contract, so
            // the shared statefull value fields are copied by the map that targets the proto
            // StatefullValue type.
            CreateMap<
                    Lanlafen.DORSANEX.Contracts.BadStatefullValue,
                    Lanlafen.DORSANEX.Grpc.ProtoContracts.BadStatefullValue>()
                .ForMember(
                    x => x.StatefullValue,
                    x => x.MapFrom(y => y));
            // The script provider settings contract is mapped whole into the nested
            // StateProviderBaseSettingsInfo message, which carries the fields shared by the
            // provider settings types.
            CreateMap<
                    Lanlafen.DORSANEX.Contracts.StateScriptProviderSettingsInfo,
                    Lanlafen.DORSANEX.Grpc.ProtoContracts.StateScriptProviderSettingsInfo>()
                .ForMember(
                    x => x.StateProviderBaseSettingsInfo,
                    x => x.MapFrom(y => y));
            // Ports is ignored when building script provider settings from the base message, so
            // the resulting contract keeps whatever Ports value it is constructed with.
            CreateMap<
                    Lanlafen.DORSANEX.Grpc.ProtoContracts.StateProviderBaseSettingsInfo,
                    Lanlafen.DORSANEX.Contracts.StateScriptProviderSettingsInfo>()
                .ForMember(
                    cfg => cfg.Ports,
                    cfg => cfg.Ignore());
            // Simple provider settings use the same pattern: the whole contract fills the nested
            // base settings message.
            CreateMap<
                    Lanlafen.DORSANEX.Contracts.StateSimpleProviderSettingsInfo,
                    Lanlafen.DORSANEX.Grpc.ProtoContracts.StateSimpleProviderSettingsInfo>()
                .ForMember(
                    x => x.StateProviderBaseSettingsInfo,
                    x => x.MapFrom(y => y));
            // NameSnapshotItemPairs is left unmapped, so a simple provider settings contract built
            // from the base message keeps its initial pair collection.
            CreateMap<
                    Lanlafen.DORSANEX.Grpc.ProtoContracts.StateProviderBaseSettingsInfo,
                    Lanlafen.DORSANEX.Contracts.StateSimpleProviderSettingsInfo>()
                .ForMember(cfg => cfg.NameSnapshotItemPairs, cfg => cfg.Ignore());
            // The whole script provider contract is mapped into the nested StateProviderInfo
            // message, which holds the fields common to the provider info types.
            CreateMap<
                    Lanlafen.DORSANEX.Contracts.ScriptStateProviderInfo,
                    Lanlafen.DORSANEX.Grpc.ProtoContracts.ScriptStateProviderInfo>()
                .ForMember(
                    x => x.StateProviderInfo,
                    x => x.MapFrom(y => y));
            // ScriptReadMemory is ignored, so it is not read from the proto StateProviderInfo and
            // keeps its initial value.
            CreateMap<
                    Lanlafen.DORSANEX.Grpc.ProtoContracts.StateProviderInfo,
                    Lanlafen.DORSANEX.Contracts.ScriptStateProviderInfo>()
                .ForMember(
                    cfg => cfg.ScriptReadMemory,
                    cfg => cfg.Ignore());
            // Simple provider info is mapped whole into the nested StateProviderInfo message, as
            // for the script provider.
            CreateMap<
                    Lanlafen.DORSANEX.Contracts.SimpleStateProviderInfo,
                    Lanlafen.DORSANEX.Grpc.ProtoContracts.SimpleStateProviderInfo>()
                .ForMember(
                    x => x.StateProviderInfo,
                    x => x.MapFrom(y => y));
            // NameSnapshotItemPairs is ignored on this provider info contract as well as on the
            // simple provider settings.
            CreateMap<
                    Lanlafen.DORSANEX.Grpc.ProtoContracts.StateProviderInfo,
                    Lanlafen.DORSANEX.Contracts.SimpleStateProviderInfo>()
                .ForMember(
                    cfg => cfg.NameSnapshotItemPairs,
                    cfg => cfg.Ignore());
            // Snapshot trigger settings are mapped whole into the nested
            // StateTriggerBaseSettingsInfo message that the trigger settings types share.
            CreateMap<Lanlafen.DORSANEX.Contracts.StateSnapshotTriggerSettingsInfo,
                    Lanlafen.DORSANEX.Grpc.ProtoContracts.StateSnapshotTriggerSettingsInfo>()
                .ForMember(
                    x => x.StateTriggerBaseSettingsInfo,
                    x => x.MapFrom(y => y));
            // SnapshotConfiguration is ignored, so a snapshot trigger settings contract built from
            // the base message has no snapshot configuration taken from the proto side.
            CreateMap<
                    Lanlafen.DORSANEX.Grpc.ProtoContracts.StateTriggerBaseSettingsInfo,
                    Lanlafen.DORSANEX.Contracts.StateSnapshotTriggerSettingsInfo>()
                .ForMember(cfg => cfg.SnapshotConfiguration, cfg => cfg.Ignore());
            // State trigger settings follow the same pattern, filling the nested base trigger
            // settings message from the whole contract.
            CreateMap<
                    Lanlafen.DORSANEX.Contracts.StateStateTriggerSettingsInfo,
                    Lanlafen.DORSANEX.Grpc.ProtoContracts.StateStateTriggerSettingsInfo>()
                .ForMember(
                    x => x.StateTriggerBaseSettingsInfo,
                    x => x.MapFrom(y => y));
            // DriverStateSettingsInfo is ignored, so only the base trigger settings fields are
            // filled from the proto message.
            CreateMap<
                    Lanlafen.DORSANEX.Grpc.ProtoContracts.StateTriggerBaseSettingsInfo,
                    Lanlafen.DORSANEX.Contracts.StateStateTriggerSettingsInfo>()
                .ForMember(
                    cfg => cfg.DriverStateSettingsInfo,
                    cfg => cfg.Ignore());
            // Timer trigger settings are mapped whole into the nested base trigger settings
            // message.
            CreateMap<
                    Lanlafen.DORSANEX.Contracts.StateTimerTriggerSettingsInfo,
                    Lanlafen.DORSANEX.Grpc.ProtoContracts.StateTimerTriggerSettingsInfo>()
                .ForMember(
                    x => x.StateTriggerBaseSettingsInfo,
                    x => x.MapFrom(y => y));
            // Interval is ignored, so a timer trigger settings contract built from the base
            // message keeps its initial interval.
            CreateMap<
                        Lanlafen.DORSANEX.Grpc.ProtoContracts.StateTriggerBaseSettingsInfo,
                        Lanlafen.DORSANEX.Contracts.StateTimerTriggerSettingsInfo>()
                    .ForMember(
                        cfg => cfg.Interval,
                        cfg => cfg.Ignore());



            // The snapshot trigger contract is mapped whole into the nested StateTriggerInfo
            // message, which carries the fields shared by the trigger info types.
            CreateMap<
                    Lanlafen.DORSANEX.Contracts.StateSnapshotTriggerInfo,
                    Lanlafen.DORSANEX.Grpc.ProtoContracts.StateSnapshotTriggerInfo>()
                .ForMember(x =>
                        x.StateTriggerInfo,
                    x =>
                        x.MapFrom(y => y));
            // Id is ignored, so the snapshot trigger contract built from the proto
            // StateTriggerInfo keeps the Id it is constructed with.
            CreateMap<
                    Lanlafen.DORSANEX.Grpc.ProtoContracts.StateTriggerInfo,
                    Lanlafen.DORSANEX.Contracts.StateSnapshotTriggerInfo>()
                .ForMember(
                    cfg => cfg.Id,
                    cfg => cfg.Ignore());

            // State trigger info uses the same wrapper pattern, mapping the whole contract into
            // the nested StateTriggerInfo message.
            CreateMap<
                    Lanlafen.DORSANEX.Contracts.StateStateTriggerInfo,
                    Lanlafen.DORSANEX.Grpc.ProtoContracts.StateStateTriggerInfo>()
                .ForMember(
                    x => x.StateTriggerInfo,
                    x => x.MapFrom(y => y));
            // Id is ignored here as well, as in the snapshot trigger info map.
            CreateMap<
                    Lanlafen.DORSANEX.Grpc.ProtoContracts.StateTriggerInfo,
                    Lanlafen.DORSANEX.Contracts.StateStateTriggerInfo>()
                .ForMember(
                    cfg => cfg.Id,
                    cfg => cfg.Ignore());

            // Timer trigger info is mapped whole into the nested StateTriggerInfo message.
            CreateMap<
                    Lanlafen.DORSANEX.Contracts.StateTimerTriggerInfo,
                    Lanlafen.DORSANEX.Grpc.ProtoContracts.StateTimerTriggerInfo>()
                .ForMember(
                    x => x.StateTriggerInfo,
                    x => x.MapFrom(y => y));
            // For timer trigger info, Interval is ignored rather than Id, so Id is matched by name
            // and copied from the proto base message while Interval keeps its initial value.
            CreateMap<
                    Lanlafen.DORSANEX.Grpc.ProtoContracts.StateTriggerInfo,
                    Lanlafen.DORSANEX.Contracts.StateTimerTriggerInfo>()
                .ForMember(
                    cfg => cfg.Interval,
                    cfg => cfg.Ignore());





            // ConstructUsing builds the oneof wrapper by checking the runtime type of the source
            // and setting exactly one case. The derived request types are tested before
            // DetectRequestInfo, because any non-null DetectRequestInfo matches the base arm, so
            // the discard arm is reached only when s is null. Value is ignored so AutoMapper's
            // member mapping does not touch the object built here.
            CreateMap<DetectRequestInfo, DetectRequestInfoOneOf>()
                .ConstructUsing((s, ctx) =>
                    s
                        switch {
                            // For example, an EthernetDetectRequestInfo source matches this arm
                            // first, so the result has its EthernetDetectRequestInfo case set to
                            // the mapped proto message, and the serial and base arms are not
                            // evaluated.
                            EthernetDetectRequestInfo eDre => new DetectRequestInfoOneOf {
                                EthernetDetectRequestInfo = ctx.Mapper.Map<Lanlafen.DORSANEX.Grpc.ProtoContracts.EthernetDetectRequestInfo>(eDre)
                            },
                            SerialDetectRequestInfo sDre => new DetectRequestInfoOneOf {
                                SerialDetectRequestInfo = ctx.Mapper.Map<Lanlafen.DORSANEX.Grpc.ProtoContracts.SerialDetectRequestInfo>(sDre)
                            },
                            DetectRequestInfo dre => new DetectRequestInfoOneOf {
                                DetectRequestInfo = ctx.Mapper.Map<Lanlafen.DORSANEX.Grpc.ProtoContracts.DetectRequestInfo>(dre)
                            },
                            _ => throw new NotImplementedException($"Mapping 'base->OneOf' is not supported for type: {nameof(Lanlafen.DORSANEX.Contracts.DetectRequestInfo)}")
                        }).ForMember(x => x.Value, x => x.Ignore());
            // Unpacking dispatches on ValueCase and maps only the populated case to its contract
            // type, returned as a DetectRequestInfo. A oneof whose SerialDetectRequestInfo case is
            // set yields a SerialDetectRequestInfo contract. A message with no case set has
            // ValueCase None, which falls to the discard arm and throws NotImplementedException.
            // Value is ignored for the same reason as in the forward map.
            CreateMap<DetectRequestInfoOneOf, DetectRequestInfo>()
                .ConstructUsing((s, ctx) =>
                    s.ValueCase switch {
                        Lanlafen.DORSANEX.Grpc.ProtoContracts.DetectRequestInfoOneOf.ValueOneofCase.EthernetDetectRequestInfo =>
                            ctx.Mapper.Map<Lanlafen.DORSANEX.Contracts.EthernetDetectRequestInfo>(s
                                .EthernetDetectRequestInfo),
                        Lanlafen.DORSANEX.Grpc.ProtoContracts.DetectRequestInfoOneOf.ValueOneofCase.SerialDetectRequestInfo =>
                            ctx.Mapper.Map<Lanlafen.DORSANEX.Contracts.SerialDetectRequestInfo>(s
                                .SerialDetectRequestInfo),
                        Lanlafen.DORSANEX.Grpc.ProtoContracts.DetectRequestInfoOneOf.ValueOneofCase.DetectRequestInfo =>
                            ctx.Mapper.Map<Lanlafen.DORSANEX.Contracts.DetectRequestInfo>(s.DetectRequestInfo),
                        _ => throw new NotImplementedException(
                            $"Mapping OneOf->base is not supported for type: {nameof(Lanlafen.DORSANEX.Contracts.DetectRequestInfo)}")
                    }).ForMember(x => x.Value, x => x.Ignore());
        }
    }
}
