/*
 * Read-only tool record covering identity, length and radius compensations with their deltas, wear
 * and breakage limits, life times, PLC transfer values, calibration offsets, type and last call
 * time. Many fields are exposed as strings rather than numbers, so callers convert them where they
 * need arithmetic.
 */
using System;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain.Tools
{
    public interface IToolInfoBase
    {
        string CLParameter { get; }
        string CRParameter { get; }
        string ToolNoseAngle { get; }
        string ThreadPitch { get; }
        string ManagementAFCStrategy { get; }
        string R2WearTolerance { get; }
        bool IsACCActivated { get; }
        uint OvertimeMinutes { get; }
        string Number { get; }
        string Name { get; }
        double LengthCompensation { get; }
        double RadiusCompensation { get; }
        double Radius2Compensation { get; }
        double LengthDelta { get; }
        double RadiusDelta { get; }
        double Radius2Delta { get; }
        /// <summary>
        /// Durability and replacement times are ushort, so they range from 0 to 65535, while
        /// ToolTime is a double.
        /// </summary>
        ushort DurabilityTime { get; }
        ushort ReplacementTime { get; }
        string ReplacementTool { get; }
        double ToolTime { get; }
        bool IsToolLocked { get; }
        string Comment { get; }
        ushort CuttingEdgeCount { get; }
        double MaxLengthDurabilityToLock { get; }
        double MaxRadiusDurabilityToLock { get; }
        string CuttingDirection { get; }
        string LengthOffset { get; }
        string RadiusOffset { get; }
        string InfoToTransmitToPlc { get; }
        string ValueToTransmitToPlc { get; }
        double LengthBreak { get; }
        double RadiusBreak { get; }
        double CutsLength { get; }
        double MaxAngle { get; }
        /// <summary>
        /// Uses the ToolType enum, whose UNDEFINED member is 99 rather than 0, so default(ToolType)
        /// is MILL.
        /// </summary>
        ToolType ToolType { get; }
        string CuttingDataTable { get; }
        string CalibrateMainAxisOffset { get; }
        string CalibrateSecondaryAxisOffset { get; }
        string CalibrateSpindleAngleOffset { get; }
        string PlaceTableType { get; }
        string MaxSpindleSpeed { get; }
        DateTime LastToolCallTime { get; }
        bool IsLiftOffOnNcStop { get; }
        string P1Function { get; }
        string P2Function { get; }
        string P3Function { get; }
        string P4Function { get; }
        string KinematicFunction { get; }

    }
}
