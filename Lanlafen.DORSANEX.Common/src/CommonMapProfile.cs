/*
 * An AutoMapper profile that maps state configurations, driver states, triggers, providers and
 * event transports between the contract DTOs and the XML types in both directions. In the
 * DTO-to-XML direction, each polymorphic DTO family maps onto one XML element type, and the
 * derived maps fill only the extension property that matches the concrete subtype. In the
 * XML-to-DTO direction, the base map of each family hands off to a type converter. The converter
 * switches on the XML Type field and calls the mapper again for the matching derived map, whose
 * members are conditioned on that same Type.
 */
using AutoMapper;
using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common {
	public class CommonMapProfile : Profile {
		/// <summary>
		/// Both directions are registered in this one profile, so a mapper built from it can both
		/// read and write the XML form.
		/// </summary>
		public CommonMapProfile() {
			CreateXmlToDtoMaps();
			CreateDtoToXmlMaps();
		}

		/// <summary>
		/// Most members keep their names here, but a few are renamed: TriggerIdentifier becomes
		/// Identifier, Transport becomes Type, and a data item's Name becomes DescriptorName.
		/// </summary>
		private void CreateDtoToXmlMaps() {
			// Items is a collection of strings, and each one becomes an element through the
			// string-to-XmlStateItem map below.
			CreateMap<StateConfigurationInfo, XmlState>()
				.ForMember(x => x.StateIdentifier, opt => opt.MapFrom(dto => dto.StateIdentifier))
				.ForMember(x => x.Name, opt => opt.MapFrom(dto => dto.Name))
				.ForMember(x => x.Items, opt => opt.MapFrom(dto => dto.Items));

			// A state item is written as an element that carries only the item name, and is read
			// back into a plain string.
			CreateMap<string, XmlStateItem>()
				.ForMember(x => x.Name, opt => opt.MapFrom(dto => dto));

			// Triggers and Provider are declared with base DTO types. Because the derived maps
			// register themselves with IncludeBase, AutoMapper picks the map for each element's
			// runtime type, so a timer trigger fills TimerExtension.
			CreateMap<DriverStateConfigurationInfo, XmlDriverState>()
				.ForMember(x => x.Identifier, opt => opt.MapFrom(dto => dto.Identifier))
				.ForMember(x => x.Group, opt => opt.MapFrom(dto => dto.Group))
				.ForMember(x => x.DeviceClass, opt => opt.MapFrom(dto => dto.DeviceClass))
				.ForMember(x => x.DeviceNumber, opt => opt.MapFrom(dto => dto.DeviceNumber))
				.ForMember(x => x.DriverIdentifier, opt => opt.MapFrom(dto => dto.DriverIdentifier))
				.ForMember(x => x.IsActive, opt => opt.MapFrom(dto => dto.IsActive))
				.ForMember(x => x.Publish, opt => opt.MapFrom(dto => dto.Publish))
				.ForMember(x => x.Provider, opt => opt.MapFrom(dto => dto.Provider))
				.ForMember(x => x.StateIdentifier, opt => opt.MapFrom(dto => dto.StateIdentifier))
				.ForMember(x => x.ExternalIdentifier, opt => opt.MapFrom(dto => dto.ExternalIdentifier))
				.ForMember(x => x.Triggers, opt => opt.MapFrom(dto => dto.Triggers));
						
			// The base map ignores all extensions so that only the derived map for the concrete
			// type fills its own extension, and the others stay unset in the XML.
			CreateMap<StateTriggerInfo, XmlStateTrigger>()
				.ForMember(x => x.Identifier, opt => opt.MapFrom(dto => dto.TriggerIdentifier))
				.ForMember(x => x.Type, opt => opt.MapFrom(dto => dto.Type))
				.ForMember(x => x.SnapshotExtension, opt => opt.Ignore())
				.ForMember(x => x.StateExtension, opt => opt.Ignore())
				.ForMember(x => x.TimerExtension, opt => opt.Ignore());

			// Identifier and Type are inherited from the base map. SnapshotExtension is then built
			// from the whole DTO through the next map.
			CreateMap<StateSnapshotTriggerInfo, XmlStateTrigger>()
				.IncludeBase<StateTriggerInfo, XmlStateTrigger>()
				.ForMember(x => x.SnapshotExtension, opt => opt.MapFrom(dto => dto));

			// Builds the snapshot extension element from the snapshot trigger DTO, carrying its
			// SnapshotIdentifier.
			CreateMap<StateSnapshotTriggerInfo, XmlStateSnapshotTrigger>()
				.ForMember(x => x.SnapshotIdentifier, opt => opt.MapFrom(dto => dto.SnapshotIdentifier));

			// State triggers follow the same two-map pattern: the DTO fills StateExtension, which
			// holds DriverStateIdentifier.
			CreateMap<StateStateTriggerInfo, XmlStateTrigger>()
				.IncludeBase<StateTriggerInfo, XmlStateTrigger>()
				.ForMember(x => x.StateExtension, opt => opt.MapFrom(dto => dto));
			CreateMap<StateStateTriggerInfo, XmlStateStateTrigger>()
				.ForMember(x => x.DriverStateIdentifier, opt => opt.MapFrom(dto => dto.DriverStateIdentifier));

			// Timer triggers fill TimerExtension through the map that follows.
			CreateMap<StateTimerTriggerInfo, XmlStateTrigger>()
				.IncludeBase<StateTriggerInfo, XmlStateTrigger>()
				.ForMember(x => x.TimerExtension, opt => opt.MapFrom(dto => dto));
			// Only Period is mapped. PeriodString is ignored, so the mapper never writes that
			// string form directly.
			CreateMap<StateTimerTriggerInfo, XmlStateTimerTrigger>()
				.ForMember(x => x.Period, opt => opt.MapFrom(dto => dto.Period))
				.ForMember(x => x.PeriodString, opt => opt.Ignore());


			// The base provider map leaves both extensions unset, so a provider carries only the
			// extension of its own concrete type.
			CreateMap<StateProviderInfo, XmlStateProvider>()
				.ForMember(x => x.Type, opt => opt.MapFrom(dto => dto.Type))
				.ForMember(x => x.ScriptExtension, opt => opt.Ignore())
				.ForMember(x => x.SimpleExtension, opt => opt.Ignore());

			// A script provider's ScriptText becomes the ScriptExtension.
			CreateMap<ScriptStateProviderInfo, XmlStateProvider>()
				.IncludeBase<StateProviderInfo, XmlStateProvider>()
				.ForMember(x => x.ScriptExtension, opt => opt.MapFrom(dto => dto.ScriptText));

			// A simple provider's DataItems array becomes the SimpleExtension, through the array
			// map below.
			CreateMap<SimpleStateProviderInfo, XmlStateProvider>()
				.IncludeBase<StateProviderInfo, XmlStateProvider>()
				.ForMember(x => x.SimpleExtension, opt => opt.MapFrom(dto => dto.DataItems));

			// Lets the DataItems array of a simple provider become the SimpleExtension wrapper
			// element.
			CreateMap<NameSnapshotItemPairInfo[], XmlSimpleStateProvider>()
				.ForMember(x => x.DataItems, opt => opt.MapFrom(dto => dto));
			// Each data item keeps its snapshot item, which is mapped field by field by the next
			// map.
			CreateMap<NameSnapshotItemPairInfo, XmlStateDataItem>()
				.ForMember(x => x.DescriptorName, opt => opt.MapFrom(dto => dto.Name))
				.ForMember(x => x.SnapshotItem, opt => opt.MapFrom(dto => dto.SnapshotItem));
			CreateMap<SnapshotItemInfo, XmlSnapshotItem>()
				.ForMember(x => x.SnapshotIdentifier, opt => opt.MapFrom(dto => dto.SnapshotIdentifier))
				.ForMember(x => x.DescriptorName, opt => opt.MapFrom(dto => dto.DescriptorName))
				.ForMember(x => x.OperationType, opt => opt.MapFrom(dto => dto.OperationType))
				.ForMember(x => x.OperationValue, opt => opt.MapFrom(dto => dto.OperationValue));			
			

			// The two period string properties are ignored in favour of the period values. The
			// gRPC extension is left for the derived map to fill.
			CreateMap<EventTransportInfo, XmlTransport>()
				.ForMember(x => x.Name, opt => opt.MapFrom(dto => dto.Name))
				.ForMember(x => x.TransportIdentifier, opt => opt.MapFrom(dto => dto.TransportIdentifier))
				.ForMember(x => x.Type, opt => opt.MapFrom(dto => dto.Transport))
				.ForMember(x => x.ResendingPeriod, opt => opt.MapFrom(dto => dto.ResendingPeriod))
				.ForMember(x => x.RestPeriod, opt => opt.MapFrom(dto => dto.RestPeriod))
				.ForMember(x => x.RestPeriodString, opt => opt.Ignore())
				.ForMember(x => x.ResendingPeriodString, opt => opt.Ignore())
				.ForMember(x => x.GrpcEntension, opt => opt.Ignore());

			// For a gRPC transport, the whole DTO becomes GrpcEntension through the following map.
			CreateMap<GrpcEventTransportInfo, XmlTransport>()
				.IncludeBase<EventTransportInfo, XmlTransport>()
				.ForMember(x => x.GrpcEntension, opt => opt.MapFrom(dto => dto));

			// Carries the address and port of a gRPC transport.
			CreateMap<GrpcEventTransportInfo, XmlGrpcTransport>()
				.ForMember(x => x.IpAddress, opt => opt.MapFrom(dto => dto.IpAddress))
				.ForMember(x => x.Port, opt => opt.MapFrom(dto => dto.Port));		
		}

		/// <summary>
		/// These maps rely largely on AutoMapper's same-name convention. Polymorphic members go
		/// through the converters at the end of the class.
		/// </summary>
		private void CreateXmlToDtoMaps() {
			// Items comes back as strings through the XmlStateItem-to-string conversion.
			CreateMap<XmlState, StateConfigurationInfo>();

			CreateMap<XmlSnapshotItem, SnapshotItemInfo>();
			CreateMap<XmlStateItem, string>()
				.ConvertUsing(xml => xml.Name);

		    // Provider and Triggers are resolved by their base maps, which route to
		    // StateProviderConverter and StateTriggerConverter.
		    CreateMap<XmlDriverState, DriverStateConfigurationInfo>();

            
            // The converter builds the whole result, so a property typed StateProviderInfo
            // receives an instance of the concrete subclass.
            CreateMap<XmlStateProvider, StateProviderInfo>()
				.ConvertUsing<StateProviderConverter>();

			// Each member is set only when Type is Script. A call from the converter always meets
			// that condition, because the converter chooses this map on the same Type value.
			CreateMap<XmlStateProvider, ScriptStateProviderInfo>()
				.IncludeBase<XmlStateProvider, StateProviderInfo>()
				.ForMember(x => x.ScriptText, opt => opt.MapFrom(xml => xml.ScriptExtension.Text))
				.ForAllMembers(x=>x.Condition(xml=>xml.Type == StateProviderType.Script));

			// SnapshotItem needs no explicit entry, since it maps by name through the
			// XmlSnapshotItem map.
			CreateMap<XmlStateDataItem, NameSnapshotItemPairInfo>()
				.ForMember(x => x.Name, opt => opt.MapFrom(xml => xml.DescriptorName));
			// The same pattern applies to simple providers: the extension's DataItems are mapped
			// only when Type is Simple.
			CreateMap<XmlStateProvider, SimpleStateProviderInfo>()
				.IncludeBase<XmlStateProvider, StateProviderInfo>()
				.ForMember(x => x.DataItems, opt => opt.MapFrom(xml => xml.SimpleExtension.DataItems))
				.ForAllMembers(x => x.Condition(xml => xml.Type == StateProviderType.Simple));

			// With ConvertUsing, this base map does not assign members itself. The
			// TriggerIdentifier renaming takes effect in the derived maps that inherit it through
			// IncludeBase.
			CreateMap<XmlStateTrigger, StateTriggerInfo>()
				.ForMember(x => x.TriggerIdentifier, opt => opt.MapFrom(xml => xml.Identifier))
				.ConvertUsing<StateTriggerConverter>();

			// Reads SnapshotIdentifier from the snapshot extension only for Snapshot triggers.
			CreateMap<XmlStateTrigger, StateSnapshotTriggerInfo>()
				.IncludeBase<XmlStateTrigger, StateTriggerInfo>()
				.ForMember(x => x.SnapshotIdentifier, opt => opt.MapFrom(xml => xml.SnapshotExtension.SnapshotIdentifier))
				.ForAllMembers(x => x.Condition(xml => xml.Type == StateTriggerType.Snapshot));
			// Reads DriverStateIdentifier from the state extension only for State triggers.
			CreateMap<XmlStateTrigger, StateStateTriggerInfo>()
				.IncludeBase<XmlStateTrigger, StateTriggerInfo>()
				.ForMember(x => x.DriverStateIdentifier, opt => opt.MapFrom(xml => xml.StateExtension.DriverStateIdentifier))
				.ForAllMembers(x => x.Condition(xml => xml.Type == StateTriggerType.State));
			// Reads Period from the timer extension only for Timer triggers.
			CreateMap<XmlStateTrigger, StateTimerTriggerInfo>()
				.IncludeBase<XmlStateTrigger, StateTriggerInfo>()
				.ForMember(x => x.Period, opt => opt.MapFrom(xml => xml.TimerExtension.Period))
				.ForAllMembers(x => x.Condition(xml => xml.Type == StateTriggerType.Timer));

			

			// As with triggers, the Transport renaming here is inherited by the derived map, while
			// the converter chooses the concrete type.
			CreateMap<XmlTransport, EventTransportInfo>()
				.ForMember(x => x.Transport, opt => opt.MapFrom(xml => xml.Type))
				.ConvertUsing<EventTransportConverter>();

			// The address and port are read from the gRPC extension only when Type is
			// GrpcTransport.
			CreateMap<XmlTransport, GrpcEventTransportInfo>()
				.IncludeBase<XmlTransport, EventTransportInfo>()
				.ForMember(x => x.IpAddress, opt => opt.MapFrom(xml => xml.GrpcEntension.IpAddress))
				.ForMember(x => x.Port, opt => opt.MapFrom(xml => xml.GrpcEntension.Port))
				.ForAllMembers(x => x.Condition(xml => xml.Type == EventTransportType.GrpcTransport));

        }

			
		/// <summary>
		/// Turns an XML provider into the DTO subclass that its Type names.
		/// </summary>
		private class StateProviderConverter : ITypeConverter<XmlStateProvider, StateProviderInfo> {
			public StateProviderInfo Convert(XmlStateProvider source, StateProviderInfo destination, ResolutionContext context) {
				// A missing provider element maps to a null provider instead of failing.
				if (source == null)
					return null;
				switch (source.Type) {
					case StateProviderType.Simple:
						// The same source object is mapped again, now to the derived type, which
						// runs the conditioned derived map registered above.
						return context.Mapper.Map<SimpleStateProviderInfo>(source);
					case StateProviderType.Script:
						return context.Mapper.Map<ScriptStateProviderInfo>(source);
					default:
						// Any provider type other than Simple or Script is rejected here, so a new
						// provider type needs its own case and its own derived map.
						throw new ArgumentOutOfRangeException();
				}
			}
		}

		/// <summary>
		/// Chooses the trigger DTO subclass from Type and delegates to the derived map for it. The
		/// result keeps the identifier and type that the derived map inherits from the base.
		/// </summary>
		private class StateTriggerConverter : ITypeConverter<XmlStateTrigger, StateTriggerInfo> {
			public StateTriggerInfo Convert(XmlStateTrigger source, StateTriggerInfo destination, ResolutionContext context) {
				switch (source.Type) {
					case StateTriggerType.Snapshot:
						return context.Mapper.Map<StateSnapshotTriggerInfo>(source);
					case StateTriggerType.State:
						return context.Mapper.Map<StateStateTriggerInfo>(source);
					case StateTriggerType.Timer:
						return context.Mapper.Map<StateTimerTriggerInfo>(source);
					default:
						// Unknown trigger types are rejected; each new trigger type needs a case
						// here plus a derived map with IncludeBase.
						throw new ArgumentOutOfRangeException();
				}
			}
		}

		/// <summary>
		/// Chooses the transport DTO subclass in the same way as the trigger converter, but the
		/// only concrete transport is gRPC.
		/// </summary>
		public class EventTransportConverter : ITypeConverter<XmlTransport, EventTransportInfo> {
			public EventTransportInfo Convert(XmlTransport source, EventTransportInfo destination, ResolutionContext context) {
				switch (source.Type) {
					case EventTransportType.GrpcTransport:
						return context.Mapper.Map<GrpcEventTransportInfo>(source);
					default:
						// Only gRPC transports are accepted; any other transport type fails the
						// whole mapping.
						throw new ArgumentOutOfRangeException();
				}
			}
		}
	}
}
