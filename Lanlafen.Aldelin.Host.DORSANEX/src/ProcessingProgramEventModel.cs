/*
 * Models a single processing-program status event from an NC program event. The constructor sets
 * only the program name and status, leaving the product, technology and equipment fields for
 * callers to fill.
 */
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ProcessingProgramEventModel : EventLogBaseAbstractModel
    {
        public string MainProgram { get; set; }

        public MachineProgramStatus Status { get; set; }

        /// <summary>
        /// Recomputed from Status on every read.
        /// </summary>
        public string StatusDescription => Status.GetName();

        public string ProductCode { get; set; }

        public string ProductName { get; set; }
        
        public string TechnologyVersionName { get; set; }

        public long EquipmentId { get; set; }

        public ProcessingProgramEventModel(NCProgramEvent programEvent) : base(programEvent.Id, programEvent.DriverIdentifier, programEvent.DriverStateIdentifier, programEvent.Number, programEvent.TimeStamp)
        {
            MainProgram = programEvent.MainProgram;
            Status = programEvent.Status;
        }
        /// <summary>
        /// This is the same fixed id that ProcessingProgramRecordModel falls back to; assignments
        /// are discarded.
        /// </summary>
        public override string EventLogId { get => "ProcessingProgramEvent"; internal set { } }
    }
}
