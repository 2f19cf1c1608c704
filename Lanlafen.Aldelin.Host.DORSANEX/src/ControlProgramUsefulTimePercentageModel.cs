/*
 * Holds data for one program run, plus a slim copy of a processing program record. The first class
 * is a mutable set of properties that callers fill in. Nothing in it computes the times or the
 * percentage. The second class copies four values from a record in its constructor. It has only
 * getters, so those values cannot change afterward.
 */
using Dtos = Lanlafen.DORSANEX.Contracts;
using DO = DORSANEX.Core.DO;
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// One processing program run with its product data and time breakdown. The nullable end and
    /// times are empty while the run has not finished.
    /// </summary>
    public class ControlProgramUsefulTimePercentageModel
    {
        #region Process program fields

        public long Id { get; set; }

        public Guid DriverIdentifier { get; set; }

        public long EquipmentId { get; set; }

        public string EquipmentName { get; set; }

        public int ChannelNumber { get; set; }

        public DateTimeOffset StartDate { get; set; }

        public DateTimeOffset? EndDate { get; set; }

        public string MainProgram { get; set; }

        /// <summary>
        /// Nullable, so a run without a final status holds null rather than the enum's default
        /// member.
        /// </summary>
        public Dtos.MachineProgramStatus? FinalStatus { get; set; }

        public TimeSpan? MachineTime { get; set; }

        public TimeSpan? AssessmentTime { get; set; }

        public TimeSpan? TotalTime { get; set; }

        #endregion

        #region Define variables fields

        public long ProductVersionId { get; set; }

        public string ProductVersionName { get; set; }

        public string ControlProgramTag { get; set; }

        public string ProductTag { get; set; }

        public string TechnologyTag { get; set; }

        public long ProductId { get; set; }

        public string ProductName { get; set; }

        public string ProductCode { get; set; }

        #endregion

        #region Intersection result

        /// <summary>
        /// These waiting times are not nullable, unlike the times above, so one that is never set
        /// reads as TimeSpan.Zero.
        /// </summary>
        public TimeSpan AdjustmentWaitingTime { get; set; }

        public TimeSpan SwitchedOnWaitingTime { get; set; }

        public TimeSpan EmergencyStopWaitingTime { get; set; }

        public TimeSpan OtherWaitingTime { get; set; }

        /// <summary>
        /// Null when no percentage could be worked out.
        /// </summary>
        public double? UsefulTimePercent { get; set; }

        #endregion

        #region WaitingPeriods

        public int? FirstFrameNumber { get; set; }

        public int? LastFrameNumber { get; set; }

        public string FirstFrameText { get; set; }

        public string LastFrameText { get; set; }

        /// <summary>
        /// Defaults to null, not an empty array, when no caller assigns it.
        /// </summary>
        public WaitingPeriodProcessingProgramModel[] WaitingPeriods { get; set; }

        #endregion
    }

    public class ProcessingProgramRecordThinModel
    {
        public long Id { get; }

        public Guid DriverIdentifier { get; }

        public int Number { get; }

        public string MainProgram { get; }

        /// <summary>
        /// Copies the values once, so later changes to the record's properties are not seen by this
        /// object.
        /// </summary>
        public ProcessingProgramRecordThinModel(ProcessingProgramRecord record)
        {
            Id = record.Id;
            DriverIdentifier = record.DriverIdentifier;
            Number = record.Number;
            MainProgram = record.MainProgram;
        }
    }
}
