/*
 * Turns a raw contract event from a driver into a typed event object chosen by state name, and
 * logs any error the result carries. GetEventInfo is the only public entry point. It checks the
 * input and hands it to GetEventInfoInternal, whose switch either picks one To… converter or wraps
 * the raw event in SharedEventInfo. It then logs the resulting error at debug or warning level.
 * Each converter reads named fields through EventConverterManagerHelper, merges their errors with
 * the event's own error and builds the typed object. The magazine and tool converters instead
 * parse an XML string field and build tool edges through the Build… helpers. The logger is the
 * only instance state, and every converter is static.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using Lanlafen.Core;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.EventManager
{
  /// <summary>
  /// Convert Lanlafen.DORSANEX.Contracts.EventInfo to Lanlafen.DORSANEX.EventManager.EventInfo
  /// </summary>
  public class EventConverterManager : IEventConverterManager
  {
    /// <summary>
    /// Set once by the constructor and used only by GetEventInfo. The static converters log nothing
    /// themselves.
    /// </summary>
    private readonly ILogger logger;

    /// <summary>
    /// Convert Lanlafen.DORSANEX.Contracts.EventInfo to Lanlafen.DORSANEX.EventManager.EventInfo
    /// Произвести преобразование Lanlafen.DORSANEX.Contracts.EventInfo в Lanlafen.DORSANEX.EventManager.EventInfo
    /// </summary>
    public EventInfo GetEventInfo(Lanlafen.DORSANEX.Contracts.EventInfo eventInfo, string stateName)
    {
      // A raw event must carry either an error or a field name list. A healthy event without Names
      // is rejected before any converter runs, while an errored event with null Names is let
      // through.
      if (string.IsNullOrEmpty(eventInfo.Error) && eventInfo.Names == null)
        throw new ArgumentNullException("eventInfo.Names");
      try {
        // The converter is chosen by the stateName argument, not by eventInfo.StateName. Both
        // values are written into the log lines below.
        var result = GetEventInfoInternal(eventInfo, stateName);
        // An error in the result does not stop the conversion: the typed event is still returned
        // and the error is only logged. An empty string counts as no error here.
        if (!string.IsNullOrEmpty(result.Error)) {
          // Two known error prefixes are logged at debug level and every other error is a warning.
          // For example, "Device not available: timeout" goes to debug, but "device not available:
          // timeout" goes to warning because the match is ordinal and case-sensitive.
          if (IsDebugLevelError(result.Error))
            logger.LogDebug($"{result.Error}: {eventInfo.StateName}({stateName} {eventInfo.Class}:{eventInfo.Number}) - {eventInfo.DriverStateIdentifier} {eventInfo.DriverIdentifier}");
          else
            logger.LogWarning($"{result.Error}: {eventInfo.StateName}({stateName} {eventInfo.Class}:{eventInfo.Number}) - {eventInfo.DriverStateIdentifier} {eventInfo.DriverIdentifier}");
        }
        return result;
      }
      catch (Exception e) {
        // Any exception from a converter, for example from a field helper or XML parsing, is
        // logged with the same event context as the error lines above.
        logger.LogError(e, $"{e.Message}: {eventInfo.StateName}({stateName} {eventInfo.Class}:{eventInfo.Number}) - {eventInfo.DriverStateIdentifier} {eventInfo.DriverIdentifier}");
        // A bare throw keeps the original stack trace, so callers see where the conversion
        // actually failed.
        throw;
      }
    }

    /// <summary>
    /// Matches only at the start of the text, so the same words later in the message do not count.
    /// </summary>
    private static bool IsDebugLevelError(string error)
    {
      return 
        error.StartsWith("Device not available", StringComparison.Ordinal) ||
        error.StartsWith("Snapshot was read with error", StringComparison.Ordinal);
    }

    /// <summary>
    /// Maps the state name to a converter by exact, case-sensitive string match. Any name not
    /// listed, including a differently cased one, becomes a SharedEventInfo that keeps the raw
    /// event and exposes its fields by name.
    /// </summary>
    private static EventInfo GetEventInfoInternal(Lanlafen.DORSANEX.Contracts.EventInfo eventInfo, string stateName)
    {
      switch (stateName) {
        case "Axis load":
          return ToAxisLoad(eventInfo);
        case "Feedrate override":
          return ToFeedRateOverride(eventInfo);
        case "Machine statistics":
          return ToMachineStatistics(eventInfo);
        case "Actual feed rate(F)":
          return ToFeedRate(eventInfo);
        case "Machine mode":
          return ToMachineMode(eventInfo);
        case "Machine state":
          return ToMachineState(eventInfo);
        case "NC program":
          return ToNCProgram(eventInfo);
        case "NC sub program":
          return ToNCSubProgram(eventInfo);
        case "Rapid traverse override":
          return ToRapidTraverseOverride(eventInfo);
        case "Spindle load":
          return ToSpindleLoad(eventInfo);
        case "Spindle override":
          return ToSpindleOverride(eventInfo);
        case "Spindle speed":
          return ToSpindleSpeed(eventInfo);
        // Two state names share one converter and both produce a MessageEventInfos.
        case "Messages":
        case "Message":
          return ToMessages(eventInfo);
        case "Magazine":
          return ToMagazine(eventInfo);
        case "MagazinePlace":
          return ToMagazinePlace(eventInfo);
        case "ActiveTool":
          return ToActiveTool(eventInfo);
        // An unknown state is not treated as an error, so nothing is logged for it unless the raw
        // event already carries an error.
        default:
          return new SharedEventInfo(eventInfo);
      }
    }

    /// <summary>
    /// Reads the tool number and ident separately and keeps only the first non-null error, in the
    /// order: event error, TNum error, Ident error. For example, with Error null, a TNum error "a"
    /// and an Ident error "b", the result carries "a". An empty Error string is not null, so it
    /// would still win.
    /// </summary>
    private static ActiveToolEventInfo ToActiveTool(Lanlafen.DORSANEX.Contracts.EventInfo eventInfo)
    {
      var (toolNumber, toolErr) = EventConverterManagerHelper.GetIntResultValue(eventInfo, "TNum");
      var (ident, identErr) = EventConverterManagerHelper.GetStringResultValue(eventInfo, "Ident");
      return new ActiveToolEventInfo(eventInfo.DriverIdentifier, eventInfo.DriverStateIdentifier, eventInfo.Class, eventInfo.Number, eventInfo.TimeStamp,
        eventInfo.Error ?? toolErr ?? identErr,
        toolNumber, ident);
    }

    /// <summary>
    /// Single-field converters like this one pass the helper's value through even when an error is
    /// present, so the caller gets both the nullable value and the error text.
    /// </summary>
    private static SpindleSpeedEventInfo ToSpindleSpeed(Lanlafen.DORSANEX.Contracts.EventInfo eventInfo)
    {
      var (spindleSpeed, spindleSpeedErr) = EventConverterManagerHelper.GetNullDoubleResultValue(eventInfo, "Actual spindle speed");
      return new SpindleSpeedEventInfo(eventInfo.DriverIdentifier, eventInfo.DriverStateIdentifier, eventInfo.Class, eventInfo.Number, eventInfo.TimeStamp,
        eventInfo.Error ?? spindleSpeedErr, spindleSpeed);
    }

    private static SpindleOverrideEventInfo ToSpindleOverride(Lanlafen.DORSANEX.Contracts.EventInfo eventInfo)
    {
      var (spindleSpeedOverride, spindleSpeedOverrideErr) = EventConverterManagerHelper.GetNullDoubleResultValue(eventInfo, "Spindle speed override, %");
      return new SpindleOverrideEventInfo(eventInfo.DriverIdentifier, eventInfo.DriverStateIdentifier, eventInfo.Class, eventInfo.Number, eventInfo.TimeStamp, 
        eventInfo.Error ?? spindleSpeedOverrideErr, spindleSpeedOverride);
    }

    /// <summary>
    /// Load and high-load flag are read independently: a failure on one still lets the other value
    /// through, but only the first error in the chain is recorded.
    /// </summary>
    private static SpindleLoadEventInfo ToSpindleLoad(Lanlafen.DORSANEX.Contracts.EventInfo eventInfo)
    {
      var (spindleLoad, spindleLoadErr) = EventConverterManagerHelper.GetNullDoubleResultValue(eventInfo, "Spindle load meter data");
      var (spindleHighLoad, spindleHighLoadErr) = EventConverterManagerHelper.GetNullBoolResultValue(eventInfo, "High load?");
      return new SpindleLoadEventInfo(eventInfo.DriverIdentifier, eventInfo.DriverStateIdentifier, eventInfo.Class, eventInfo.Number, eventInfo.TimeStamp, 
        eventInfo.Error ?? spindleLoadErr ?? spindleHighLoadErr,
        spindleLoad, spindleHighLoad);
    }

    private static RapidTraverseOverrideEventInfo ToRapidTraverseOverride(Lanlafen.DORSANEX.Contracts.EventInfo eventInfo)
    {
      var (rapitTraverseOverride, rapitTraverseOverrideErr) = EventConverterManagerHelper.GetNullDoubleResultValue(eventInfo, "Rapid traverse override, %");
      return new RapidTraverseOverrideEventInfo(eventInfo.DriverIdentifier, eventInfo.DriverStateIdentifier, eventInfo.Class, eventInfo.Number, eventInfo.TimeStamp, 
        eventInfo.Error ?? rapitTraverseOverrideErr,
        rapitTraverseOverride);
    }

    private static NCSubProgramEventInfo ToNCSubProgram(Lanlafen.DORSANEX.Contracts.EventInfo eventInfo)
    {
      var (subProgram, subProgramErr) = EventConverterManagerHelper.GetStringResultValue(eventInfo, "Sub program");
      return new NCSubProgramEventInfo(eventInfo.DriverIdentifier, eventInfo.DriverStateIdentifier, eventInfo.Class, eventInfo.Number, eventInfo.TimeStamp, 
        eventInfo.Error ?? subProgramErr,
        subProgram);
    }

    private static FeedRateEventInfo ToFeedRate(Lanlafen.DORSANEX.Contracts.EventInfo eventInfo)
    {
      // The raw field key is the same text as the state name that selects this converter.
      var (chaneelFeedRate, chaneelFeedRateErr) = EventConverterManagerHelper.GetNullDoubleResultValue(eventInfo, "Actual feed rate(F)");
      return new FeedRateEventInfo(eventInfo.DriverIdentifier, eventInfo.DriverStateIdentifier, eventInfo.Class, eventInfo.Number, eventInfo.TimeStamp,
        eventInfo.Error ?? chaneelFeedRateErr,
        chaneelFeedRate);
    }

    /// <summary>
    /// Reads one count and three durations. It keeps the first non-null error in this order: event,
    /// parts, power-on, automatic operation, cutting.
    /// </summary>
    private static MachineStatisticsEventInfo ToMachineStatistics(Lanlafen.DORSANEX.Contracts.EventInfo eventInfo)
    {
      var (machined, machinedErr) = EventConverterManagerHelper.GetIntResultValue(eventInfo, "Total number of machined parts");
      var (onTime, onTimeErr) = EventConverterManagerHelper.GetTimeSpanResultValue(eventInfo, "Power-on period");
      var (operatingTime, operatingTimeErr) = EventConverterManagerHelper.GetTimeSpanResultValue(eventInfo, "Automatic operation time");
      var (feedDuration, feedDurationErr) = EventConverterManagerHelper.GetTimeSpanResultValue(eventInfo, "Cutting time");
      var error = eventInfo.Error ?? machinedErr ?? onTimeErr ?? operatingTimeErr ?? feedDurationErr;
      // The flag is true when the parts count cannot be relied on: any merged error, no Names
      // list, or no "Total number of machined parts" entry in Names. For example, a clean event
      // whose Names lack that entry yields true while the durations are still read normally. A
      // power-on error alone also yields true, even though the count itself was read.
      var noMachinedPartsProperty = !string.IsNullOrEmpty(error) || eventInfo.Names == null || eventInfo.Names.IndexOf("Total number of machined parts") < 0;

      return new MachineStatisticsEventInfo(eventInfo.DriverIdentifier, eventInfo.DriverStateIdentifier, eventInfo.Class, eventInfo.Number, eventInfo.TimeStamp,
        error,
        machined, onTime, operatingTime, feedDuration, noMachinedPartsProperty);
    }

    /// <summary>
    /// Unlike the scalar converters, this one discards the field's own error by taking only Item1.
    /// Only eventInfo.Error is passed on, to the container and to each message.
    /// </summary>
    private static MessageEventInfos ToMessages(Lanlafen.DORSANEX.Contracts.EventInfo eventInfo)
    {
      // Always use the "Messages" field because this is also used for the "Message" state
      var messagesAsString = EventConverterManagerHelper.GetStringResultValue(eventInfo, "Messages").Item1;
      var result = new List<MessageEventInfo>();
      if (messagesAsString != null) {
        // The field holds XML that is parsed into message records. A null field yields an empty
        // message array rather than an error.
        var messages = XmlDorsanexUtility<XmlMessageEvents>.CreateXmlContentFromStringWrapper(messagesAsString);
        if (messages.MessageEvents != null) {
          // Duplicates, as judged by XmlMessageEventComparer, are dropped; Distinct keeps the
          // first occurrence in document order.
          foreach (var message in messages.MessageEvents.Distinct(new XmlMessageEventComparer())) {
            // The numeric message type is cast straight to MachineMessageType, so the number is
            // kept as it stands.
            result.Add(new MessageEventInfo(eventInfo.DriverIdentifier, eventInfo.DriverStateIdentifier, eventInfo.TimeStamp,
              eventInfo.Class, eventInfo.Number, eventInfo.Error) {
                Category = message.Category,
                Text = message.Text,
                Code = message.Code,
                Type = (MachineMessageType) message.Type
              });
          }
        }
      }
      return new MessageEventInfos(eventInfo.DriverIdentifier, eventInfo.DriverStateIdentifier, eventInfo.TimeStamp,
        eventInfo.Class, eventInfo.Number, eventInfo.Error, result.ToArray());
    }

    /// <summary>
    /// Parses the "Magazine" XML field into one MagazinePlaceEventInfo per place. As with messages,
    /// the field's own error is ignored and only eventInfo.Error propagates.
    /// </summary>
    private static MagazineEventInfo ToMagazine(Lanlafen.DORSANEX.Contracts.EventInfo eventInfo)
    {
      var messagesAsString = EventConverterManagerHelper.GetStringResultValue(eventInfo, "Magazine").Item1;
      var result = new List<MagazinePlaceEventInfo>();
      if (messagesAsString != null) {
        var xmlMagazineEvent = XmlDorsanexUtility<XmlMagazineEvents>.CreateXmlContentFromStringWrapper(messagesAsString);
        if (xmlMagazineEvent.Places != null) {
          foreach (var toolEvent in xmlMagazineEvent.Places) {
            // Each place gets device class MagazinePlace and its own DeviceNumber from the XML,
            // while the outer MagazineEventInfo keeps the raw event's class and number.
            result.Add(new MagazinePlaceEventInfo(eventInfo.DriverIdentifier, eventInfo.DriverStateIdentifier, eventInfo.TimeStamp, DriverDeviceClass.MagazinePlace, toolEvent.DeviceNumber,
              eventInfo.Error) {
                MagazineNumber = toolEvent.MagazineNumber,
                PlaceNumber = toolEvent.PlaceNumber,
                ToolNumber = toolEvent.ToolNumber,
                ToolIdent = toolEvent.ToolId,
                State = (ToolState) toolEvent.State,
                Edges = BuildToolEdges(toolEvent.Edges)
              });
          }
        }
      }
      // A null field or missing Places list gives an empty place array here, never null.
      return new MagazineEventInfo(eventInfo.DriverIdentifier, eventInfo.DriverStateIdentifier, eventInfo.TimeStamp,
        eventInfo.Class, eventInfo.Number, eventInfo.Error, result.ToArray());
    }

    /// <summary>
    /// Builds a single place from the "Tool" XML field. The object is created first with the raw
    /// event's number and class MagazinePlace, so when the field is null it is returned with its
    /// tool properties unset.
    /// </summary>
    private static MagazinePlaceEventInfo ToMagazinePlace(Lanlafen.DORSANEX.Contracts.EventInfo eventInfo)
    {
      var messagesAsString = EventConverterManagerHelper.GetStringResultValue(eventInfo, "Tool").Item1;
      var result = new MagazinePlaceEventInfo(eventInfo.DriverIdentifier, eventInfo.DriverStateIdentifier, eventInfo.TimeStamp, DriverDeviceClass.MagazinePlace, eventInfo.Number, eventInfo.Error);
      if (messagesAsString != null) {
        var xmlToolEvent = XmlDorsanexUtility<XmlToolEvent>.CreateXmlContentFromStringWrapper(messagesAsString);
        result.MagazineNumber = xmlToolEvent.MagazineNumber;
        result.PlaceNumber = xmlToolEvent.PlaceNumber;
        result.ToolNumber = xmlToolEvent.ToolNumber;
        result.ToolIdent = xmlToolEvent.ToolId;
        result.State = (ToolState) xmlToolEvent.State;
        // Edges go through BuildToolEdges, so a missing edge list becomes an empty array.
        result.Edges = BuildToolEdges(xmlToolEvent.Edges);
      }
      return result;
    }

    private static FeedRateOverrideEventInfo ToFeedRateOverride(Lanlafen.DORSANEX.Contracts.EventInfo eventInfo)
    {
      var (feedRate, feedRateErr) = EventConverterManagerHelper.GetNullDoubleResultValue(eventInfo, "Feedrate override, %");
      return new FeedRateOverrideEventInfo(eventInfo.DriverIdentifier, eventInfo.DriverStateIdentifier, eventInfo.Class, eventInfo.Number, eventInfo.TimeStamp,
        eventInfo.Error ?? feedRateErr, feedRate);
    }

    private static MachineModeEventInfo ToMachineMode(Lanlafen.DORSANEX.Contracts.EventInfo eventInfo)
    {
      // The mode is decoded by a dedicated helper that returns an enum value plus an error, and
      // the error is merged the same way as for the numeric fields.
      var (modeType, modeTypeErr) = EventConverterManagerHelper.GetMachineModeResultValue(eventInfo, "Machine mode");
      return new MachineModeEventInfo(eventInfo.DriverIdentifier, eventInfo.DriverStateIdentifier, eventInfo.Class, eventInfo.Number, eventInfo.TimeStamp,
        eventInfo.Error ?? modeTypeErr, modeType);
    }

    private static MachineStateEventInfo ToMachineState(Lanlafen.DORSANEX.Contracts.EventInfo eventInfo)
    {
      var (stateType, stateTypeErr) = EventConverterManagerHelper.GetMachineStateTypeResultValue(eventInfo, "Machine state");
      return new MachineStateEventInfo(eventInfo.DriverIdentifier, eventInfo.DriverStateIdentifier, eventInfo.Class, eventInfo.Number, eventInfo.TimeStamp,
        eventInfo.Error ?? stateTypeErr, stateType);
    }

    private static NCProgramEventInfo ToNCProgram(Lanlafen.DORSANEX.Contracts.EventInfo eventInfo)
    {
      var (mainProgram, mainProgramErr) = EventConverterManagerHelper.GetStringResultValue(eventInfo, "Main program");
      // A status error only reaches the result if neither the event nor the program name reported
      // an error first.
      var (actionType, actionTypeErr) = EventConverterManagerHelper.GetMachineProgramStatusResultValue(eventInfo, "Status");
      return new NCProgramEventInfo(eventInfo.DriverIdentifier, eventInfo.DriverStateIdentifier, eventInfo.Class, eventInfo.Number, eventInfo.TimeStamp, 
        eventInfo.Error ?? mainProgramErr ?? actionTypeErr,
        mainProgram, actionType);
    }

    private static AxisLoadEventInfo ToAxisLoad(Lanlafen.DORSANEX.Contracts.EventInfo eventInfo)
    {
      var (axisLoad, axisLoadErr) = EventConverterManagerHelper.GetNullDoubleResultValue(eventInfo, "Axis load, %");
      // Uses the same "High load?" field name as ToSpindleLoad; only the load field name differs.
      var (axisHighLoad, axisHighLoadErr) = EventConverterManagerHelper.GetNullBoolResultValue(eventInfo, "High load?");
      return new AxisLoadEventInfo(eventInfo.DriverIdentifier, eventInfo.DriverStateIdentifier, eventInfo.Class, eventInfo.Number, eventInfo.TimeStamp, 
        eventInfo.Error ?? axisLoadErr ?? axisHighLoadErr,
        axisLoad, axisHighLoad);
    }
    
    /// <summary>
    /// Copies one monitoring record and casts its numeric type to ToolMonitoringType. The desired,
    /// pre-warning and remaining values are taken unchanged.
    /// </summary>
    private static ToolEdgeMonitoring BuildEdgeMonitoring(XmlToolEdgeMonitoringEvent xmlToolEdge)
    {
      return new ToolEdgeMonitoring() {
        Type = (ToolMonitoringType) xmlToolEdge.Type,
        Desired = xmlToolEdge.Desired,
        PreWarning = xmlToolEdge.PreWarning,
        Remaining = xmlToolEdge.Remaining
      };
    }

    private static ToolEdge BuildToolEdge(XmlToolEdgeEvent e)
    {
      // A null monitoring list becomes an empty array, so ToolEdge always receives a non-null
      // array.
      var monitoring = e.Monitoring?
          .Select(BuildEdgeMonitoring)
          .ToArray()
        ?? Array.Empty<ToolEdgeMonitoring>();
      return new ToolEdge(e.Number, e.Type, monitoring, e.P);
    }

    private static ToolEdge[] BuildToolEdges(XmlToolEdgeEvent[] edges)
    {
      // A null edge list yields an empty ToolEdge array, so places built here never get null
      // Edges.
      return edges?
          .Select(BuildToolEdge)
          .ToArray()
        ?? Array.Empty<ToolEdge>();
    }

    /// <summary>
    /// Takes the category-typed logger from dependency injection and keeps it as a plain ILogger.
    /// </summary>
    public EventConverterManager(ILogger<EventConverterManager> logger)
    {
      this.logger = logger;
    }
  }
}
