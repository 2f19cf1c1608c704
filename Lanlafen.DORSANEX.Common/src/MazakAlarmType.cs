namespace Lanlafen.DORSANEX.Common;

/// <summary>
/// ALARM Type
/// </summary>
public enum MazakAlarmType
{
    /// <summary>
    /// System
    /// </summary>                                   
    System,
    /// <summary>
    /// CNC (NC control)
    /// </summary>
    CNC,
    /// <summary>
    /// PLC
    /// </summary>
    PLC,
    /// <summary>
    /// Interface-side alarms, listed after System, CNC and PLC.
    /// </summary>
    UI
}
