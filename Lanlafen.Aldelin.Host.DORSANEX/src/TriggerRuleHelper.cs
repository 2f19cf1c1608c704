/*
 * Builds a delegate that reads one named member from an ILighweightEventInfo and returns its value
 * as object. A static table maps each supported concrete event type to a factory method, and
 * GetLastValueFunc picks the factory by exact type and passes it the field name. Every factory
 * first asks GetMainFunc for the three members common to all events (TimeStamp, Number and Class),
 * then switches over the type's own members. An unknown type or name fails with
 * NotSupportedException when the delegate is built, while an event of the wrong type fails only
 * when the built delegate is invoked. Nothing in the class changes after the table is initialized.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.Host.IndicatorValidation;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public static class TriggerRuleHelper
  {
    /// <summary>
    /// The registry is keyed by exact runtime Type, and each value is a method group converted to a
    /// factory that takes the field name. Because lookup compares the concrete Type, an instance of
    /// a derived class needs its own entry. A type with a factory method but no entry here is still
    /// rejected by GetLastValueFunc. The dictionary is filled once by the static initializer and is
    /// only read afterwards.
    /// </summary>
    private static readonly Dictionary<Type, Func<string, Func<ILighweightEventInfo, object>>> LastValueFuncDict = new()
    {
      { typeof(ActiveToolEventInfo), GetActiveToolLastValueFunc },
      { typeof(AxisLoadEventInfo), GetAxisLoadLastValueFunc },
      { typeof(EquipmentsEventInfo), GetEquipmentsLastValueFunc },
      { typeof(FeedRateOverrideEventInfo), GetFeedRateOverrideLastValueFunc },
      { typeof(MachineStatisticsEventInfo), GetMachineStatisticsLastValueFunc },
      { typeof(FeedRateEventInfo), GetFeedRateLastValueFunc },
      { typeof(MachineModeEventInfo), GetMachineModeLastValueFunc },
      { typeof(MachineStateEventInfo), GetMachineStateLastValueFunc },
      { typeof(MagazineEventInfo), GetMagazineLastValueFunc },
      { typeof(MagazinePlaceEventInfo), GetMagazinePlaceLastValueFunc },
      { typeof(MessageEventInfo), GetMessageLastValueFunc },
      { typeof(MessageEventInfos), GetMessagesLastValueFunc },
      { typeof(NCProgramEventInfo), GetNCProgramLastValueFunc },
      { typeof(NCSubProgramEventInfo), GetNCSubProgramLastValueFunc },
      { typeof(RapidTraverseOverrideEventInfo), GetRapidTraverseOverrideLastValueFunc },
      { typeof(SharedEventInfo), GetSharedLastValueFunc },
      { typeof(SpindleLoadEventInfo), GetSpindleLoadLastValueFunc },
      { typeof(SpindleOverrideEventInfo), GetSpindleOverrideLastValueFunc },
      { typeof(SpindleSpeedEventInfo), GetSpindleSpeedLastValueFunc },

      { typeof(DownloadProgramRecordModel), GetDownloadProgramRecordModelLastValueFunc },
      { typeof(MachineStateEventModel), GetMachineStateEventModelLastValueFunc },
      { typeof(MachineStateEventModelWithEquipment), GetMachineStateEventModelWithEquipmentLastValueFunc },
      { typeof(PercentageProductiveTimeProcessingProgramRecordModel), GetPercentageProductiveTimeProcessingProgramRecordModelLastValueFunc },
      { typeof(ProcessingProgramRecordModel), GetProcessingProgramRecordModelLastValueFunc },
      { typeof(DonwtimeReasonForSignal), GetDonwtimeReasonForSignalLastValueFunc },

      { typeof(IndicatorValidationEventInfo), GetIndicatorValidationLastValueFunc },
      { typeof(WorkCenterScheduleStateChanged), GetEquipmentScheduleStateChangedEventLastValueFunc },
    };

    /// <summary>
    /// Resolution happens in two steps: find the factory for the type, then call it with fieldName
    /// so the returned delegate is fixed to one member. For example,
    /// (typeof(SpindleSpeedEventInfo), "SpindleSpeed") yields a delegate returning ev.SpindleSpeed,
    /// and (typeof(SpindleSpeedEventInfo), "Class") yields the shared Class accessor from
    /// GetMainFunc. A null type makes the dictionary lookup throw ArgumentNullException. Names are
    /// matched by ordinal, case-sensitive string comparison, so "spindleSpeed" is rejected.
    /// </summary>
    public static Func<ILighweightEventInfo, object> GetLastValueFunc(Type type, string fieldName)
    {
      // GetValueOrDefault returns null for an unregistered type, and the ?? turns that into a
      // NotSupportedException with no message. An unsupported field name is reported separately by
      // the factory, with the name as the message.
      return (LastValueFuncDict.GetValueOrDefault(type) ?? throw new NotSupportedException()).Invoke(fieldName);
    }

    /// <summary>
    /// All factories share this shape: shared members first, then this type's own members, and
    /// everything else rejected. The name check runs once here, so the returned delegate does no
    /// string comparison per call.
    /// </summary>
    static private Func<ILighweightEventInfo, object> GetActiveToolLastValueFunc(string fieldName)
    {
      // GetMainFunc returns null for any name other than TimeStamp, Number or Class. The empty
      // property pattern matches only a non-null result and binds it.
      if (GetMainFunc(fieldName) is { } mainFunc)
      {
        return mainFunc;
      }

      // Each arm yields a lambda rather than a value, so nothing is read from an event until the
      // caller invokes the delegate. The accepted strings come from nameof, so renaming a property
      // changes which name callers must send; a stored old name would then hit the discard arm.
      return fieldName switch
      {
        nameof(ActiveToolEventInfo.TNum) => eventInfo =>
        {
          // The as-cast gives null both for a null event and for an event of another type, and
          // both cases surface here as NullReferenceException rather than InvalidCastException.
          var ev = eventInfo as ActiveToolEventInfo ?? throw new NullReferenceException();
          return ev.TNum;
        },
        nameof(ActiveToolEventInfo.Ident) => eventInfo =>
        {
          var ev = eventInfo as ActiveToolEventInfo ?? throw new NullReferenceException();
          return ev.Ident;
        },
        _ => throw new NotSupportedException(fieldName)
      };
    }

    /// <summary>
    /// Load and HighLoad each get their own delegate. Value-typed members come back boxed because
    /// the delegate returns object.
    /// </summary>
    static private Func<ILighweightEventInfo, object> GetAxisLoadLastValueFunc(string fieldName)
    {
      // The shared trio is checked before the type's own names, so "Number" resolves to the
      // interface accessor here as in every other factory.
      if (GetMainFunc(fieldName) is { } mainFunc)
      {
        return mainFunc;
      }

      return fieldName switch
      {
        nameof(AxisLoadEventInfo.Load) => eventInfo =>
        {
          var ev = eventInfo as AxisLoadEventInfo ?? throw new NullReferenceException();
          return ev.Load;
        },
        nameof(AxisLoadEventInfo.HighLoad) => eventInfo =>
        {
          var ev = eventInfo as AxisLoadEventInfo ?? throw new NullReferenceException();
          return ev.HighLoad;
        },
        _ => throw new NotSupportedException(fieldName)
      };
    }

    /// <summary>
    /// Besides the shared members, only EquipmentIds is accepted for this type.
    /// </summary>
    static private Func<ILighweightEventInfo, object> GetEquipmentsLastValueFunc(string fieldName)
    {
      if (GetMainFunc(fieldName) is { } mainFunc)
      {
        return mainFunc;
      }

      return fieldName switch
      {
        nameof(EquipmentsEventInfo.EquipmentIds) => eventInfo =>
        {
          var ev = eventInfo as EquipmentsEventInfo ?? throw new NullReferenceException();
          // The delegate returns the member's value as the getter yields it; no conversion is
          // applied.
          return ev.EquipmentIds;
        },
        _ => throw new NotSupportedException(fieldName)
      };
    }

    /// <summary>
    /// The name Override is also accepted by the RapidTraverseOverride and SpindleOverride
    /// factories. Which event's Override is read depends only on the type given to
    /// GetLastValueFunc, because the table chooses the factory.
    /// </summary>
    static private Func<ILighweightEventInfo, object> GetFeedRateOverrideLastValueFunc(string fieldName)
    {
      if (GetMainFunc(fieldName) is { } mainFunc)
      {
        return mainFunc;
      }

      return fieldName switch
      {
        nameof(FeedRateOverrideEventInfo.Override) => eventInfo =>
        {
          var ev = eventInfo as FeedRateOverrideEventInfo ?? throw new NullReferenceException();
          return ev.Override;
        },
        _ => throw new NotSupportedException(fieldName)
      };
    }

    /// <summary>
    /// Four statistics members are accepted. For example, "CuttingTime" selects the last arm and
    /// "PowerOnPeriod" the second; "TotalNumberOfMachinedParts" is the only count among them by
    /// name, but all four are returned the same way, as object.
    /// </summary>
    static private Func<ILighweightEventInfo, object> GetMachineStatisticsLastValueFunc(string fieldName)
    {
      if (GetMainFunc(fieldName) is { } mainFunc)
      {
        return mainFunc;
      }

      return fieldName switch
      {
        nameof(MachineStatisticsEventInfo.TotalNumberOfMachinedParts) => eventInfo =>
        {
          var ev = eventInfo as MachineStatisticsEventInfo ?? throw new NullReferenceException();
          return ev.TotalNumberOfMachinedParts;
        },
        nameof(MachineStatisticsEventInfo.PowerOnPeriod) => eventInfo =>
        {
          var ev = eventInfo as MachineStatisticsEventInfo ?? throw new NullReferenceException();
          return ev.PowerOnPeriod;
        },
        nameof(MachineStatisticsEventInfo.AutomaticOperationTime) => eventInfo =>
        {
          var ev = eventInfo as MachineStatisticsEventInfo ?? throw new NullReferenceException();
          return ev.AutomaticOperationTime;
        },
        nameof(MachineStatisticsEventInfo.CuttingTime) => eventInfo =>
        {
          var ev = eventInfo as MachineStatisticsEventInfo ?? throw new NullReferenceException();
          return ev.CuttingTime;
        },
        _ => throw new NotSupportedException(fieldName)
      };
    }

    /// <summary>
    /// The only accepted member besides the shared three is FeedRate.
    /// </summary>
    static private Func<ILighweightEventInfo, object> GetFeedRateLastValueFunc(string fieldName)
    {
      if (GetMainFunc(fieldName) is { } mainFunc)
      {
        return mainFunc;
      }

      return fieldName switch
      {
        nameof(FeedRateEventInfo.FeedRate) => eventInfo =>
        {
          var ev = eventInfo as FeedRateEventInfo ?? throw new NullReferenceException();
          return ev.FeedRate;
        },
        _ => throw new NotSupportedException(fieldName)
      };
    }

    /// <summary>
    /// The only accepted member besides the shared three is Mode.
    /// </summary>
    static private Func<ILighweightEventInfo, object> GetMachineModeLastValueFunc(string fieldName)
    {
      if (GetMainFunc(fieldName) is { } mainFunc)
      {
        return mainFunc;
      }

      return fieldName switch
      {
        nameof(MachineModeEventInfo.Mode) => eventInfo =>
        {
          var ev = eventInfo as MachineModeEventInfo ?? throw new NullReferenceException();
          return ev.Mode;
        },
        _ => throw new NotSupportedException(fieldName)
      };
    }

    /// <summary>
    /// "Type" here means MachineStateEventInfo.Type. The same string means MessageEventInfo.Type or
    /// MachineStateEventModel.Type in other factories, and the table decides which one applies.
    /// </summary>
    static private Func<ILighweightEventInfo, object> GetMachineStateLastValueFunc(string fieldName)
    {
      if (GetMainFunc(fieldName) is { } mainFunc)
      {
        return mainFunc;
      }

      return fieldName switch
      {
        nameof(MachineStateEventInfo.Type) => eventInfo =>
        {
          var ev = eventInfo as MachineStateEventInfo ?? throw new NullReferenceException();
          return ev.Type;
        },
        _ => throw new NotSupportedException(fieldName)
      };
    }

    /// <summary>
    /// Only Places is added here. The returned delegate hands back whatever the Places getter
    /// yields.
    /// </summary>
    static private Func<ILighweightEventInfo, object> GetMagazineLastValueFunc(string fieldName)
    {
      if (GetMainFunc(fieldName) is { } mainFunc)
      {
        return mainFunc;
      }

      return fieldName switch
      {
        nameof(MagazineEventInfo.Places) => eventInfo =>
        {
          var ev = eventInfo as MagazineEventInfo ?? throw new NullReferenceException();
          return ev.Places;
        },
        _ => throw new NotSupportedException(fieldName)
      };
    }

    /// <summary>
    /// Six members are accepted. MagazineNumber and PlaceNumber identify the place, and ToolNumber,
    /// ToolIdent, State and Edges describe its content.
    /// </summary>
    static private Func<ILighweightEventInfo, object> GetMagazinePlaceLastValueFunc(string fieldName)
    {
      if (GetMainFunc(fieldName) is { } mainFunc)
      {
        return mainFunc;
      }

      return fieldName switch
      {
        nameof(MagazinePlaceEventInfo.MagazineNumber) => eventInfo =>
        {
          var ev = eventInfo as MagazinePlaceEventInfo ?? throw new NullReferenceException();
          // Each arm repeats the cast, so every delegate checks the event type on its own at
          // invocation.
          return ev.MagazineNumber;
        },
        nameof(MagazinePlaceEventInfo.PlaceNumber) => eventInfo =>
        {
          var ev = eventInfo as MagazinePlaceEventInfo ?? throw new NullReferenceException();
          return ev.PlaceNumber;
        },
        nameof(MagazinePlaceEventInfo.ToolNumber) => eventInfo =>
        {
          var ev = eventInfo as MagazinePlaceEventInfo ?? throw new NullReferenceException();
          return ev.ToolNumber;
        },
        nameof(MagazinePlaceEventInfo.ToolIdent) => eventInfo =>
        {
          var ev = eventInfo as MagazinePlaceEventInfo ?? throw new NullReferenceException();
          return ev.ToolIdent;
        },
        nameof(MagazinePlaceEventInfo.State) => eventInfo =>
        {
          var ev = eventInfo as MagazinePlaceEventInfo ?? throw new NullReferenceException();
          return ev.State;
        },
        nameof(MagazinePlaceEventInfo.Edges) => eventInfo =>
        {
          var ev = eventInfo as MagazinePlaceEventInfo ?? throw new NullReferenceException();
          return ev.Edges;
        },
        _ => throw new NotSupportedException(fieldName)
      };
    }

    /// <summary>
    /// Five message members are accepted, including a Type member distinct from the machine-state
    /// one.
    /// </summary>
    static private Func<ILighweightEventInfo, object> GetMessageLastValueFunc(string fieldName)
    {
      if (GetMainFunc(fieldName) is { } mainFunc)
      {
        return mainFunc;
      }

      return fieldName switch
      {
        nameof(MessageEventInfo.MessageIdentifier) => eventInfo =>
        {
          var ev = eventInfo as MessageEventInfo ?? throw new NullReferenceException();
          return ev.MessageIdentifier;
        },
        nameof(MessageEventInfo.Type) => eventInfo =>
        {
          var ev = eventInfo as MessageEventInfo ?? throw new NullReferenceException();
          return ev.Type;
        },
        nameof(MessageEventInfo.Code) => eventInfo =>
        {
          var ev = eventInfo as MessageEventInfo ?? throw new NullReferenceException();
          return ev.Code;
        },
        nameof(MessageEventInfo.Text) => eventInfo =>
        {
          var ev = eventInfo as MessageEventInfo ?? throw new NullReferenceException();
          return ev.Text;
        },
        nameof(MessageEventInfo.Category) => eventInfo =>
        {
          var ev = eventInfo as MessageEventInfo ?? throw new NullReferenceException();
          return ev.Category;
        },
        _ => throw new NotSupportedException(fieldName)
      };
    }

    /// <summary>
    /// MessageEventInfos has its own table entry, separate from MessageEventInfo, and exposes only
    /// the Messages member.
    /// </summary>
    static private Func<ILighweightEventInfo, object> GetMessagesLastValueFunc(string fieldName)
    {
      if (GetMainFunc(fieldName) is { } mainFunc)
      {
        return mainFunc;
      }

      return fieldName switch
      {
        nameof(MessageEventInfos.Messages) => eventInfo =>
        {
          var ev = eventInfo as MessageEventInfos ?? throw new NullReferenceException();
          return ev.Messages;
        },
        _ => throw new NotSupportedException(fieldName)
      };
    }

    /// <summary>
    /// MainProgram and Status are resolved independently, so a rule on one never reads the other.
    /// </summary>
    static private Func<ILighweightEventInfo, object> GetNCProgramLastValueFunc(string fieldName)
    {
      if (GetMainFunc(fieldName) is { } mainFunc)
      {
        return mainFunc;
      }

      return fieldName switch
      {
        nameof(NCProgramEventInfo.MainProgram) => eventInfo =>
        {
          var ev = eventInfo as NCProgramEventInfo ?? throw new NullReferenceException();
          return ev.MainProgram;
        },
        nameof(NCProgramEventInfo.Status) => eventInfo =>
        {
          var ev = eventInfo as NCProgramEventInfo ?? throw new NullReferenceException();
          return ev.Status;
        },
        _ => throw new NotSupportedException(fieldName)
      };
    }

    /// <summary>
    /// The only type-specific member accepted is SubProgram.
    /// </summary>
    static private Func<ILighweightEventInfo, object> GetNCSubProgramLastValueFunc(string fieldName)
    {
      if (GetMainFunc(fieldName) is { } mainFunc)
      {
        return mainFunc;
      }

      return fieldName switch
      {
        nameof(NCSubProgramEventInfo.SubProgram) => eventInfo =>
        {
          var ev = eventInfo as NCSubProgramEventInfo ?? throw new NullReferenceException();
          return ev.SubProgram;
        },
        _ => throw new NotSupportedException(fieldName)
      };
    }

    /// <summary>
    /// The same Override name as the other override events, bound to
    /// RapidTraverseOverrideEventInfo.
    /// </summary>
    static private Func<ILighweightEventInfo, object> GetRapidTraverseOverrideLastValueFunc(string fieldName)
    {
      if (GetMainFunc(fieldName) is { } mainFunc)
      {
        return mainFunc;
      }

      return fieldName switch
      {
        nameof(RapidTraverseOverrideEventInfo.Override) => eventInfo =>
        {
          var ev = eventInfo as RapidTraverseOverrideEventInfo ?? throw new NullReferenceException();
          return ev.Override;
        },
        _ => throw new NotSupportedException(fieldName)
      };
    }

    /// <summary>
    /// Unlike every other factory, this one has no switch and accepts any name, so an unknown name
    /// is not rejected when the delegate is built and only shows up when it runs.
    /// </summary>
    static private Func<ILighweightEventInfo, object> GetSharedLastValueFunc(string fieldName)
    {
      if (GetMainFunc(fieldName) is { } mainFunc)
      {
        return mainFunc;
      }

      return eventInfo =>
      {
        // As elsewhere, a null or differently typed event becomes NullReferenceException.
        var ev = eventInfo as SharedEventInfo ?? throw new NullReferenceException();
        // The index is looked up on every call because each SharedEventInfo carries its own Names
        // array, so the same name may sit at different positions in different events. When Names
        // holds duplicates, the first occurrence wins.
        var idx = Array.IndexOf(ev.EventInfo.Names, fieldName);
        // Names and Values are read as parallel collections, so Names[i] must label Values[i].
        // When fieldName is absent, IndexOf returns -1, and that index reaches the Values indexer
        // unchanged.
        return ev.EventInfo.Values[idx];
      };
    }

    /// <summary>
    /// Same two members as the axis-load factory, cast to SpindleLoadEventInfo instead.
    /// </summary>
    static private Func<ILighweightEventInfo, object> GetSpindleLoadLastValueFunc(string fieldName)
    {
      if (GetMainFunc(fieldName) is { } mainFunc)
      {
        return mainFunc;
      }

      return fieldName switch
      {
        nameof(SpindleLoadEventInfo.Load) => eventInfo =>
        {
          var ev = eventInfo as SpindleLoadEventInfo ?? throw new NullReferenceException();
          return ev.Load;
        },
        nameof(SpindleLoadEventInfo.HighLoad) => eventInfo =>
        {
          var ev = eventInfo as SpindleLoadEventInfo ?? throw new NullReferenceException();
          return ev.HighLoad;
        },
        _ => throw new NotSupportedException(fieldName)
      };
    }

    /// <summary>
    /// The single Override member, bound to SpindleOverrideEventInfo.
    /// </summary>
    static private Func<ILighweightEventInfo, object> GetSpindleOverrideLastValueFunc(string fieldName)
    {
      if (GetMainFunc(fieldName) is { } mainFunc)
      {
        return mainFunc;
      }

      return fieldName switch
      {
        nameof(SpindleOverrideEventInfo.Override) => eventInfo =>
        {
          var ev = eventInfo as SpindleOverrideEventInfo ?? throw new NullReferenceException();
          return ev.Override;
        },
        _ => throw new NotSupportedException(fieldName)
      };
    }

    /// <summary>
    /// The single SpindleSpeed member.
    /// </summary>
    static private Func<ILighweightEventInfo, object> GetSpindleSpeedLastValueFunc(string fieldName)
    {
      if (GetMainFunc(fieldName) is { } mainFunc)
      {
        return mainFunc;
      }

      return fieldName switch
      {
        nameof(SpindleSpeedEventInfo.SpindleSpeed) => eventInfo =>
        {
          var ev = eventInfo as SpindleSpeedEventInfo ?? throw new NullReferenceException();
          return ev.SpindleSpeed;
        },
        _ => throw new NotSupportedException(fieldName)
      };
    }

    /// <summary>
    /// Record models sit in the same table as the event infos and go through the same cast-and-read
    /// delegates. Four members are accepted: StartDate, EndDate, ProgramName and
    /// ProgramTextCheckResult.
    /// </summary>
    static private Func<ILighweightEventInfo, object> GetDownloadProgramRecordModelLastValueFunc(string fieldName)
    {
      if (GetMainFunc(fieldName) is { } mainFunc)
      {
        return mainFunc;
      }

      return fieldName switch
      {
        nameof(DownloadProgramRecordModel.StartDate) => eventInfo =>
        {
          var ev = eventInfo as DownloadProgramRecordModel ?? throw new NullReferenceException();
          return ev.StartDate;
        },
        nameof(DownloadProgramRecordModel.EndDate) => eventInfo =>
        {
          var ev = eventInfo as DownloadProgramRecordModel ?? throw new NullReferenceException();
          return ev.EndDate;
        },
        nameof(DownloadProgramRecordModel.ProgramName) => eventInfo =>
        {
          var ev = eventInfo as DownloadProgramRecordModel ?? throw new NullReferenceException();
          return ev.ProgramName;
        },
        nameof(DownloadProgramRecordModel.ProgramTextCheckResult) => eventInfo =>
        {
          var ev = eventInfo as DownloadProgramRecordModel ?? throw new NullReferenceException();
          return ev.ProgramTextCheckResult;
        },
        _ => throw new NotSupportedException(fieldName)
      };
    }

    /// <summary>
    /// Only Type is accepted beyond the shared members.
    /// </summary>
    static private Func<ILighweightEventInfo, object> GetMachineStateEventModelLastValueFunc(string fieldName)
    {
      if (GetMainFunc(fieldName) is { } mainFunc)
      {
        return mainFunc;
      }

      return fieldName switch
      {
        nameof(MachineStateEventModel.Type) => eventInfo =>
        {
          var ev = eventInfo as MachineStateEventModel ?? throw new NullReferenceException();
          return ev.Type;
        },
        _ => throw new NotSupportedException(fieldName)
      };
    }

    /// <summary>
    /// No type-specific members exist for this type, so only TimeStamp, Number and Class resolve.
    /// Any other name throws immediately.
    /// </summary>
    static private Func<ILighweightEventInfo, object> GetMachineStateEventModelWithEquipmentLastValueFunc(string fieldName)
    {
      if (GetMainFunc(fieldName) is { } mainFunc)
      {
        return mainFunc;
      }

      throw new NotSupportedException(fieldName);
    }

    /// <summary>
    /// As with the previous factory, only the three shared members resolve for this record type.
    /// </summary>
    static private Func<ILighweightEventInfo, object> GetPercentageProductiveTimeProcessingProgramRecordModelLastValueFunc(string fieldName)
    {
      if (GetMainFunc(fieldName) is { } mainFunc)
      {
        return mainFunc;
      }

      throw new NotSupportedException(fieldName);
    }

    /// <summary>
    /// Nine members are accepted. Program identity, timing, product and status fields each map
    /// one-to-one to the property of the same name.
    /// </summary>
    static private Func<ILighweightEventInfo, object> GetProcessingProgramRecordModelLastValueFunc(string fieldName)
    {
      if (GetMainFunc(fieldName) is { } mainFunc)
      {
        return mainFunc;
      }

      return fieldName switch
      {
        nameof(ProcessingProgramRecordModel.MainProgram) => eventInfo =>
        {
          // If the same delegate receives a different record type, this line throws, even though
          // that type may declare a MainProgram of its own.
          var ev = eventInfo as ProcessingProgramRecordModel ?? throw new NullReferenceException();
          return ev.MainProgram;
        },
        nameof(ProcessingProgramRecordModel.TotalTime) => eventInfo =>
        {
          var ev = eventInfo as ProcessingProgramRecordModel ?? throw new NullReferenceException();
          return ev.TotalTime;
        },
        nameof(ProcessingProgramRecordModel.MachineTime) => eventInfo =>
        {
          var ev = eventInfo as ProcessingProgramRecordModel ?? throw new NullReferenceException();
          return ev.MachineTime;
        },
        nameof(ProcessingProgramRecordModel.ProductCode) => eventInfo =>
        {
          var ev = eventInfo as ProcessingProgramRecordModel ?? throw new NullReferenceException();
          return ev.ProductCode;
        },
        nameof(ProcessingProgramRecordModel.ProductName) => eventInfo =>
        {
          var ev = eventInfo as ProcessingProgramRecordModel ?? throw new NullReferenceException();
          return ev.ProductName;
        },
        nameof(ProcessingProgramRecordModel.FinalStatus) => eventInfo =>
        {
          var ev = eventInfo as ProcessingProgramRecordModel ?? throw new NullReferenceException();
          return ev.FinalStatus;
        },
        nameof(ProcessingProgramRecordModel.ControlProgramTag) => eventInfo =>
        {
          var ev = eventInfo as ProcessingProgramRecordModel ?? throw new NullReferenceException();
          return ev.ControlProgramTag;
        },
        nameof(ProcessingProgramRecordModel.AssessmentTime) => eventInfo =>
        {
          var ev = eventInfo as ProcessingProgramRecordModel ?? throw new NullReferenceException();
          return ev.AssessmentTime;
        },
        nameof(ProcessingProgramRecordModel.CurrentAssessmentTime) => eventInfo =>
        {
          var ev = eventInfo as ProcessingProgramRecordModel ?? throw new NullReferenceException();
          return ev.CurrentAssessmentTime;
        },
        _ => throw new NotSupportedException(fieldName)
      };
    }

    /// <summary>
    /// This factory is registered under WorkCenterScheduleStateChanged and reads only that type.
    /// </summary>
    static private Func<ILighweightEventInfo, object> GetEquipmentScheduleStateChangedEventLastValueFunc(string fieldName)
    {
      if (GetMainFunc(fieldName) is { } mainFunc)
      {
        return mainFunc;
      }

      return fieldName switch
      {
        nameof(WorkCenterScheduleStateChanged.DriverIdentifier) => eventInfo =>
        {
          var ev = eventInfo as WorkCenterScheduleStateChanged ?? throw new NullReferenceException();
          return ev.DriverIdentifier;
        },
        nameof(WorkCenterScheduleStateChanged.EventIdentifier) or nameof(WorkCenterScheduleStateChanged.DriverStateIdentifier) => eventInfo =>
        {
          // The or-pattern sends both EventIdentifier and DriverStateIdentifier to this arm.
          // Asking for either name returns DriverStateIdentifier, and this delegate never reads
          // the EventIdentifier member.
          var ev = eventInfo as WorkCenterScheduleStateChanged ?? throw new NullReferenceException();
          return ev.DriverStateIdentifier;
        },
        nameof(WorkCenterScheduleStateChanged.TimeStamp) => eventInfo =>
        {
          var ev = eventInfo as WorkCenterScheduleStateChanged ?? throw new NullReferenceException();
          return ev.TimeStamp;
        },
        nameof(WorkCenterScheduleStateChanged.EventStartTime) => eventInfo =>
        {
          var ev = eventInfo as WorkCenterScheduleStateChanged ?? throw new NullReferenceException();
          return ev.EventStartTime;
        },
        nameof(WorkCenterScheduleStateChanged.EventEndTime) => eventInfo =>
        {
          var ev = eventInfo as WorkCenterScheduleStateChanged ?? throw new NullReferenceException();
          return ev.EventEndTime;
        },
        nameof(WorkCenterScheduleStateChanged.Number) => eventInfo =>
        {
          var ev = eventInfo as WorkCenterScheduleStateChanged ?? throw new NullReferenceException();
          return ev.Number;
        },
        nameof(WorkCenterScheduleStateChanged.Class) => eventInfo =>
        {
          var ev = eventInfo as WorkCenterScheduleStateChanged ?? throw new NullReferenceException();
          return ev.Class;
        },
        nameof(WorkCenterScheduleStateChanged.IsWorkingTime) => eventInfo =>
        {
          // IsWorkingTime and IsBreak are read separately; this code does not combine or compare
          // them.
          var ev = eventInfo as WorkCenterScheduleStateChanged ?? throw new NullReferenceException();
          return ev.IsWorkingTime;
        },
        nameof(WorkCenterScheduleStateChanged.IsBreak) => eventInfo =>
        {
          var ev = eventInfo as WorkCenterScheduleStateChanged ?? throw new NullReferenceException();
          return ev.IsBreak;
        },
        _ => throw new NotSupportedException(fieldName)
      };
    }

    /// <summary>
    /// Same identifier and time layout as the schedule-state factory, plus Name,
    /// SystemDefinedReasonOfDowntime, Status and OperatorComment.
    /// </summary>
    static private Func<ILighweightEventInfo, object> GetDonwtimeReasonForSignalLastValueFunc(string fieldName)
    {
      if (GetMainFunc(fieldName) is { } mainFunc)
      {
        return mainFunc;
      }

      return fieldName switch
      {
        nameof(DonwtimeReasonForSignal.DriverIdentifier) => eventInfo =>
        {
          var ev = eventInfo as DonwtimeReasonForSignal ?? throw new NullReferenceException();
          return ev.DriverIdentifier;
        },
        nameof(DonwtimeReasonForSignal.EventIdentifier) or nameof(DonwtimeReasonForSignal.DriverStateIdentifier) => eventInfo =>
        {
          var ev = eventInfo as DonwtimeReasonForSignal ?? throw new NullReferenceException();
          // Here too, EventIdentifier and DriverStateIdentifier both resolve to
          // DriverStateIdentifier.
          return ev.DriverStateIdentifier;
        },
        nameof(DonwtimeReasonForSignal.TimeStamp) => eventInfo =>
        {
          var ev = eventInfo as DonwtimeReasonForSignal ?? throw new NullReferenceException();
          return ev.TimeStamp;
        },
        nameof(DonwtimeReasonForSignal.EventStartTime) => eventInfo =>
        {
          var ev = eventInfo as DonwtimeReasonForSignal ?? throw new NullReferenceException();
          return ev.EventStartTime;
        },
        nameof(DonwtimeReasonForSignal.EventEndTime) => eventInfo =>
        {
          var ev = eventInfo as DonwtimeReasonForSignal ?? throw new NullReferenceException();
          return ev.EventEndTime;
        },
        nameof(DonwtimeReasonForSignal.Number) => eventInfo =>
        {
          var ev = eventInfo as DonwtimeReasonForSignal ?? throw new NullReferenceException();
          return ev.Number;
        },
        nameof(DonwtimeReasonForSignal.Class) => eventInfo =>
        {
          var ev = eventInfo as DonwtimeReasonForSignal ?? throw new NullReferenceException();
          return ev.Class;
        },
        nameof(DonwtimeReasonForSignal.Name) => eventInfo =>
        {
          var ev = eventInfo as DonwtimeReasonForSignal ?? throw new NullReferenceException();
          return ev.Name;
        },
        nameof(DonwtimeReasonForSignal.SystemDefinedReasonOfDowntime) => eventInfo =>
        {
          var ev = eventInfo as DonwtimeReasonForSignal ?? throw new NullReferenceException();
          return ev.SystemDefinedReasonOfDowntime;
        },
        nameof(DonwtimeReasonForSignal.Status) => eventInfo =>
        {
          var ev = eventInfo as DonwtimeReasonForSignal ?? throw new NullReferenceException();
          return ev.Status;
        },
        nameof(DonwtimeReasonForSignal.OperatorComment) => eventInfo =>
        {
          var ev = eventInfo as DonwtimeReasonForSignal ?? throw new NullReferenceException();
          return ev.OperatorComment;
        },
        _ => throw new NotSupportedException(fieldName)
      };
    }

    /// <summary>
    /// Unlike the two previous factories, there is no EventIdentifier alias, so that name throws
    /// NotSupportedException for this type. Severity is the one member found only here.
    /// </summary>
    private static Func<ILighweightEventInfo, object> GetIndicatorValidationLastValueFunc(string fieldName)
    {
      if (GetMainFunc(fieldName) is { } mainFunc)
      {
        return mainFunc;
      }

      return fieldName switch
      {
        nameof(IndicatorValidationEventInfo.DriverIdentifier) => eventInfo =>
        {
          var ev = eventInfo as IndicatorValidationEventInfo ?? throw new NullReferenceException();
          return ev.DriverIdentifier;
        },
        nameof(IndicatorValidationEventInfo.DriverStateIdentifier) => eventInfo =>
        {
          var ev = eventInfo as IndicatorValidationEventInfo ?? throw new NullReferenceException();
          return ev.DriverStateIdentifier;
        },
        nameof(IndicatorValidationEventInfo.TimeStamp) => eventInfo =>
        {
          var ev = eventInfo as IndicatorValidationEventInfo ?? throw new NullReferenceException();
          return ev.TimeStamp;
        },
        nameof(IndicatorValidationEventInfo.EventStartTime) => eventInfo =>
        {
          var ev = eventInfo as IndicatorValidationEventInfo ?? throw new NullReferenceException();
          return ev.EventStartTime;
        },
        nameof(IndicatorValidationEventInfo.EventEndTime) => eventInfo =>
        {
          var ev = eventInfo as IndicatorValidationEventInfo ?? throw new NullReferenceException();
          return ev.EventEndTime;
        },
        nameof(IndicatorValidationEventInfo.Number) => eventInfo =>
        {
          var ev = eventInfo as IndicatorValidationEventInfo ?? throw new NullReferenceException();
          return ev.Number;
        },
        nameof(IndicatorValidationEventInfo.Class) => eventInfo =>
        {
          var ev = eventInfo as IndicatorValidationEventInfo ?? throw new NullReferenceException();
          return ev.Class;
        },
        nameof(IndicatorValidationEventInfo.Severity) => eventInfo =>
        {
          var ev = eventInfo as IndicatorValidationEventInfo ?? throw new NullReferenceException();
          return ev.Severity;
        },
        _ => throw new NotSupportedException(fieldName)
      };
    }

    /// <summary>
    /// The three members handled here are read through the interface, so one delegate fits every
    /// event type and needs no cast; a null event still fails on member access. Every factory calls
    /// this first, so these names always resolve to the interface member, even when the concrete
    /// type declares its own member with the same name.
    /// </summary>
    static private Func<ILighweightEventInfo, object>? GetMainFunc(string fieldName)
    {
      // The switch has no default branch, so any other name leaves this null, which the factories
      // read as "not a shared member".
      Func<ILighweightEventInfo, object>? mainFunc = null;

      switch (fieldName)
      {
        case nameof(ILighweightEventInfo.TimeStamp):
        {
          // The lambda captures nothing, so each call creates an independent delegate, and
          // delegates for the same name behave identically across event types.
          mainFunc = eventInfo => eventInfo.TimeStamp;
          break;
        }
        case nameof(ILighweightEventInfo.Number):
        {
          mainFunc = eventInfo => eventInfo.Number;
          break;
        }
        case nameof(ILighweightEventInfo.Class):
        {
          mainFunc = eventInfo => eventInfo.Class;
          break;
        }
      }

      return mainFunc;
    }
  }
}
