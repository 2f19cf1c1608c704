/*
 * Registers pairs of AutoMapper maps between domain base types and the protobuf "OneOf" wrappers
 * that carry one of their subtypes. There is one pair each for state provider settings, state
 * providers, trigger settings and triggers. Going out, the runtime type of the source selects
 * which field of the wrapper is filled. Coming back, the wrapper's ValueCase selects which domain
 * subtype is built. Each inner conversion goes through ctx.Mapper, so a map for every concrete
 * pair must be registered somewhere in the mapper configuration. Each method returns the profile
 * so that the calls can be chained.
 */
using System;
using AutoMapper;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Grpc.Mapping;

public partial class ProtoMappingProfile : Profile
{
   #region StateProviderBaseSettingsInfo

   /// <summary>
   /// Adds the settings pair: script and simple settings each get their own field, and any other
   /// instance goes into the base field.
   /// </summary>
   public ProtoMappingProfile StateProviderBaseSettingsInfo()
   {
     var toOneOf = CreateMap<StateProviderBaseSettingsInfo, ProtoContracts.StateProviderBaseSettingsInfoOneOf>();
     toOneOf.ConvertUsing((s, _, ctx) =>
       {
         // Subtype cases must stay above the empty property pattern. That pattern matches every
         // non-null value, so if it came first the later cases could never be reached.
         switch (s)
         {
           case StateScriptProviderSettingsInfo script:
             return new ProtoContracts.StateProviderBaseSettingsInfoOneOf
             {
               StateScriptProviderSettingsInfo = ctx.Mapper.Map<ProtoContracts.StateScriptProviderSettingsInfo>(script)
             };
           case StateSimpleProviderSettingsInfo simple:
             return new ProtoContracts.StateProviderBaseSettingsInfoOneOf
             {
               StateSimpleProviderSettingsInfo = ctx.Mapper.Map<ProtoContracts.StateSimpleProviderSettingsInfo>(simple)
             };
           // This catches the base type itself and any subtype not listed above, sending it in the
           // base field of the wrapper.
           case
           {
           } info:
             return new ProtoContracts.StateProviderBaseSettingsInfoOneOf
             {
               StateProviderBaseSettingsInfo = ctx.Mapper.Map<ProtoContracts.StateProviderBaseSettingsInfo>(info)
             };
           // Only a null source reaches this point, because the empty pattern above accepts
           // everything else.
           default:
             break;
         }
         throw new NotImplementedException("Mapping 'base->OneOf' is not supported for type: StateProviderBaseSettingsInfo");
       });

     var fromOneOf = CreateMap<ProtoContracts.StateProviderBaseSettingsInfoOneOf, StateProviderBaseSettingsInfo>();
     // Assigning a oneof property sets ValueCase, so this switch reverses the outbound map. A
     // wrapper with no field set has ValueCase None and falls through to the throwing arm.
     fromOneOf.ConvertUsing((s, _, ctx) => s.ValueCase switch
       {
         ProtoContracts.StateProviderBaseSettingsInfoOneOf.ValueOneofCase.StateScriptProviderSettingsInfo => ctx.Mapper.Map
       < StateScriptProviderSettingsInfo > (s.StateScriptProviderSettingsInfo),
         ProtoContracts.StateProviderBaseSettingsInfoOneOf.ValueOneofCase.StateSimpleProviderSettingsInfo => ctx.Mapper.Map
       < StateSimpleProviderSettingsInfo > (s.StateSimpleProviderSettingsInfo),
         ProtoContracts.StateProviderBaseSettingsInfoOneOf.ValueOneofCase.StateProviderBaseSettingsInfo => ctx.Mapper.Map
       < StateProviderBaseSettingsInfo > (s.StateProviderBaseSettingsInfo),
         _ => throw new NotImplementedException(
            "Mapping OneOf->base is not supported for type: StateProviderBaseSettingsInfo")
       });

     // Returning the same instance lets the registration methods be chained.
     return this;
   }

   #endregion StateProviderBaseSettingsInfo

   #region StateProviderInfo

   /// <summary>
   /// Follows the same pattern as the settings pair, for provider info: script and simple providers
   /// get their own fields, and the rest use the base field.
   /// </summary>
   public ProtoMappingProfile StateProviderInfo()
   {
     var toOneOf = CreateMap<StateProviderInfo, ProtoContracts.StateProviderInfoOneOf>();
     toOneOf.ConvertUsing((s, _, ctx) =>
       {
         switch (s)
         {
           case ScriptStateProviderInfo script:
             return new ProtoContracts.StateProviderInfoOneOf
             {
               ScriptStateProviderInfo = ctx.Mapper.Map<ProtoContracts.ScriptStateProviderInfo>(script)
             };
           case SimpleStateProviderInfo simple:
             return new ProtoContracts.StateProviderInfoOneOf
             {
               SimpleStateProviderInfo = ctx.Mapper.Map<ProtoContracts.SimpleStateProviderInfo>(simple)
             };
           // Any non-null StateProviderInfo that is neither script nor simple ends up here and is
           // mapped to the proto base message.
           case
           {
           } info:
             return new ProtoContracts.StateProviderInfoOneOf
             {
               StateProviderInfo = ctx.Mapper.Map<ProtoContracts.StateProviderInfo>(info)
             };
           default:
             break;
         }
         throw new NotImplementedException("Mapping 'base->OneOf' is not supported for type: StateProviderInfo");
       });

     // For example, a wrapper whose SimpleStateProviderInfo is set has that ValueCase. It is
     // mapped to a domain SimpleStateProviderInfo and returned typed as StateProviderInfo.
     var fromOneOf = CreateMap<ProtoContracts.StateProviderInfoOneOf, StateProviderInfo>();
     fromOneOf.ConvertUsing((s, _, ctx) => s.ValueCase switch
       {
         ProtoContracts.StateProviderInfoOneOf.ValueOneofCase.ScriptStateProviderInfo => ctx.Mapper.Map
       < ScriptStateProviderInfo > (s.ScriptStateProviderInfo),
         ProtoContracts.StateProviderInfoOneOf.ValueOneofCase.SimpleStateProviderInfo => ctx.Mapper.Map
       < SimpleStateProviderInfo > (s.SimpleStateProviderInfo),
         ProtoContracts.StateProviderInfoOneOf.ValueOneofCase.StateProviderInfo => ctx.Mapper.Map
       < StateProviderInfo > (s.StateProviderInfo),
         _ => throw new NotImplementedException(
            "Mapping OneOf->base is not supported for type: StateProviderInfo")
       });

     return this;
   }

   #endregion StateProviderInfo
   
   #region StateTriggerBaseSettingsInfo

   /// <summary>
   /// Trigger settings have three subtype cases: snapshot, state and timer. Each has its own
   /// wrapper field, and any other instance uses the base field.
   /// </summary>
   public ProtoMappingProfile StateTriggerBaseSettingsInfo()
   {
     var toOneOf = CreateMap<StateTriggerBaseSettingsInfo, ProtoContracts.StateTriggerBaseSettingsInfoOneOf>();
     toOneOf.ConvertUsing((s, _, ctx) =>
       {
         switch (s)
         {
           // Adding a new settings subtype requires a case here, above the empty pattern, and a
           // matching arm in the reverse switch below. Otherwise it is sent through the base
           // field.
           case StateSnapshotTriggerSettingsInfo snapshot:
             return new ProtoContracts.StateTriggerBaseSettingsInfoOneOf
             {
               StateSnapshotTriggerSettingsInfo = ctx.Mapper.Map<ProtoContracts.StateSnapshotTriggerSettingsInfo>(snapshot)
             };
           case StateStateTriggerSettingsInfo state:
             return new ProtoContracts.StateTriggerBaseSettingsInfoOneOf
             {
               StateStateTriggerSettingsInfo = ctx.Mapper.Map<ProtoContracts.StateStateTriggerSettingsInfo>(state)
             };
           case StateTimerTriggerSettingsInfo timer:
             return new ProtoContracts.StateTriggerBaseSettingsInfoOneOf
             {
               StateTimerTriggerSettingsInfo = ctx.Mapper.Map<ProtoContracts.StateTimerTriggerSettingsInfo>(timer)
             };
           case
           {
           } info:
             return new ProtoContracts.StateTriggerBaseSettingsInfoOneOf
             {
               StateTriggerBaseSettingsInfo = ctx.Mapper.Map<ProtoContracts.StateTriggerBaseSettingsInfo>(info)
             };
           default:
             break;
         }
         throw new NotImplementedException("Mapping 'base->OneOf' is not supported for type: StateTriggerBaseSettingsInfo");
       });

     var fromOneOf = CreateMap<ProtoContracts.StateTriggerBaseSettingsInfoOneOf, StateTriggerBaseSettingsInfo>();
     // Four named ValueCase arms mirror the four outbound fields. An unset wrapper throws.
     fromOneOf.ConvertUsing((s, _, ctx) => s.ValueCase switch
       {
         ProtoContracts.StateTriggerBaseSettingsInfoOneOf.ValueOneofCase.StateSnapshotTriggerSettingsInfo => ctx.Mapper.Map
       < StateSnapshotTriggerSettingsInfo > (s.StateSnapshotTriggerSettingsInfo),
         ProtoContracts.StateTriggerBaseSettingsInfoOneOf.ValueOneofCase.StateStateTriggerSettingsInfo => ctx.Mapper.Map
       < StateStateTriggerSettingsInfo > (s.StateStateTriggerSettingsInfo),
         ProtoContracts.StateTriggerBaseSettingsInfoOneOf.ValueOneofCase.StateTimerTriggerSettingsInfo => ctx.Mapper.Map
       < StateTimerTriggerSettingsInfo > (s.StateTimerTriggerSettingsInfo),
         ProtoContracts.StateTriggerBaseSettingsInfoOneOf.ValueOneofCase.StateTriggerBaseSettingsInfo => ctx.Mapper.Map
       < StateTriggerBaseSettingsInfo > (s.StateTriggerBaseSettingsInfo),
         _ => throw new NotImplementedException("Mapping OneOf->base is not supported for type: StateTriggerBaseSettingsInfo")
       });

     return this;
   }

   #endregion StateTriggerBaseSettingsInfo

   #region StateTriggerInfo

   /// <summary>
   /// Applies the same layout to trigger info: snapshot, state and timer triggers get dedicated
   /// fields, and the base field covers everything else.
   /// </summary>
   public ProtoMappingProfile StateTriggerInfo()
   {
     var toOneOf = CreateMap<StateTriggerInfo, ProtoContracts.StateTriggerInfoOneOf>();
     toOneOf.ConvertUsing((s, _, ctx) =>
       {
         switch (s)
         {
           case StateSnapshotTriggerInfo snapshot:
             return new ProtoContracts.StateTriggerInfoOneOf
             {
               StateSnapshotTriggerInfo = ctx.Mapper.Map<ProtoContracts.StateSnapshotTriggerInfo>(snapshot)
             };
           case StateStateTriggerInfo state:
             return new ProtoContracts.StateTriggerInfoOneOf
             {
               StateStateTriggerInfo = ctx.Mapper.Map<ProtoContracts.StateStateTriggerInfo>(state)
             };
           case StateTimerTriggerInfo timer:
             return new ProtoContracts.StateTriggerInfoOneOf
             {
               StateTimerTriggerInfo = ctx.Mapper.Map<ProtoContracts.StateTimerTriggerInfo>(timer)
             };
           // Non-null StateTriggerInfo values of any other type fall back to the base field here.
           case
           {
           } info:
             return new ProtoContracts.StateTriggerInfoOneOf
             {
               StateTriggerInfo = ctx.Mapper.Map<ProtoContracts.StateTriggerInfo>(info)
             };
           default:
             break;
         }
         throw new NotImplementedException("Mapping 'base->OneOf' is not supported for type: StateTriggerInfo");
       });

     var fromOneOf = CreateMap<ProtoContracts.StateTriggerInfoOneOf, StateTriggerInfo>();
     // For example, a wrapper whose StateTimerTriggerInfo is set maps to a domain
     // StateTimerTriggerInfo. A wrapper left empty reaches the discard arm and throws
     // NotImplementedException.
     fromOneOf.ConvertUsing((s, _, ctx) => s.ValueCase switch
       {
         ProtoContracts.StateTriggerInfoOneOf.ValueOneofCase.StateSnapshotTriggerInfo => ctx.Mapper.Map
       < StateSnapshotTriggerInfo > (s.StateSnapshotTriggerInfo),
         ProtoContracts.StateTriggerInfoOneOf.ValueOneofCase.StateStateTriggerInfo => ctx.Mapper.Map
       < StateStateTriggerInfo > (s.StateStateTriggerInfo),
         ProtoContracts.StateTriggerInfoOneOf.ValueOneofCase.StateTimerTriggerInfo => ctx.Mapper.Map
       < StateTimerTriggerInfo > (s.StateTimerTriggerInfo),
         ProtoContracts.StateTriggerInfoOneOf.ValueOneofCase.StateTriggerInfo => ctx.Mapper.Map
       < StateTriggerInfo > (s.StateTriggerInfo),
         _ => throw new NotImplementedException("Mapping OneOf->base is not supported for type: StateTriggerInfo")
       });

     return this;
   }

   #endregion StateTriggerInfo
}
