/*
 * String keys naming event infos and the fields inside them, which EventInfoType members attach
 * through EventName and EventField attributes. The EventConverterManagerHelper readers match a
 * field name against EventInfo.Names exactly, so case, spaces and punctuation such as "%" or "?"
 * must be kept. The same string may serve as an event name and as a field name, and the same field
 * name may appear under different events.
 */
using System;

namespace Lanlafen.DORSANEX.EventManager;

/// <summary>
/// EventInfo names and field names constants
/// </summary>
public static class EventInfoConsts
{
    public const string AxisLoad = "Axis load";
    public const string AxisLoad_AxisLoad = "Axis load, %";
    /// <summary>
    /// The same text as SpindleLoad_High; this works because each read looks up one event's own
    /// Names.
    /// </summary>
    public const string AxisLoad_HighLoad = "High load?";

    /// <summary>
    /// FeedRate and FeedRate_Actual hold the same text: the event name and its single field name
    /// coincide, as they also do for machine mode, machine state, message and messages.
    /// </summary>
    public const string FeedRate = "Actual feed rate(F)";
    public const string FeedRate_Actual = "Actual feed rate(F)";

    public const string FeedRateOverrider = "Feedrate override";
    public const string FeedRateOverrider_Override = "Feedrate override, %";

    public const string MachineMode = "Machine mode";
    public const string MachineMode_Mode = "Machine mode";

    public const string MachineState = "Machine state";
    public const string MachineState_State = "Machine state";

    public const string MachineStatistics = "Machine statistics";
    public const string MachineStatistics_TotalNumberOfMachinedParts = "Total number of machined parts";
    public const string MachineStatistics_PowerOnPeriod = "Power-on period";
    public const string MachineStatistics_AutomaticOperationTime = "Automatic operation time";
    public const string MachineStatistics_CuttingTime = "Cutting time";

    public const string CurrentFrame = "Current Frame";
    public const string CurrentFrame_FrameNumber = "Frame Number";
    public const string CurrentFrame_FrameText = "Frame Text";

    public const string Message = "Message";
    public const string Message_Message = "Message";
    public const string Message_Type = "Type";
    public const string Message_Code = "Code";
    public const string Message_Text = "Text";
    public const string Message_Category = "Category";

    public const string Messages = "Messages";
    public const string Messages_Messages = "Messages";

    public const string NCProgram = "NC program";
    public const string NCProgram_MainProgram = "Main program";
    public const string NCProgram_Status = "Status";

    public const string NCSubProgram = "NC sub program";
    public const string NCSubProgram_Subprogram = "Sub program";


    public const string RapidTraverseOverride = "Rapid traverse override";
    public const string RapidTraverseOverride_Override = "Rapid traverse override, %";

    public const string SpindleLoad = "Spindle load";
    public const string SpindleLoad_Load = "Spindle load meter data";
    public const string SpindleLoad_High = "High load?";

    public const string SpindleOverride = "Spindle override";
    public const string SpindleOverride_Override = "Spindle speed override, %";


    public const string SpindleSpeed = "Spindle speed";
    public const string SpindleSpeed_Speed = "Actual spindle speed";

    /// <summary>
    /// Unlike most keys, these tool and magazine names have no spaces, and exact matching depends
    /// on that form.
    /// </summary>
    public const string ActiveTool = "ActiveTool";
    public const string ActiveTool_TNum = "TNum";
    public const string ActiveTool_Ident = "Ident";

    /// <summary>
    /// Magazine has no field constant, and EventInfoType.Magazine carries only an EventName
    /// attribute.
    /// </summary>
    public const string Magazine = "Magazine";


    public const string MagazinePlace = "MagazinePlace";
    public const string MagazinePlace_Tool = "Tool";

    /// <summary>
    /// EventInfoType.Shared has no EventName attribute, so this key is not attached to it through
    /// the enum.
    /// </summary>
    public const string Shared = "Shared";



}
