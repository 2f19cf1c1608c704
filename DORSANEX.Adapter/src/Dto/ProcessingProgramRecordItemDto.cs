/*
 * Logs one program status at a timestamp and links it, by object reference, to the
 * ProcessingProgramRecordDto it belongs to. All three values are fixed by the constructor, and the
 * owner is stored without a null check.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Contracts;
using System;

namespace DORSANEX.Adapter.Dto
{
    public class ProcessingProgramRecordItemDto : IIdContainer
    {
        public ProcessingProgramRecordDto OwningProcessingProgram { get; private set; }
        public MachineProgramStatus MachineProgramStatus { get; private set; }
        public DateTimeOffset TimeStamp { get; private set; }
        public long Id { get; private set; }

        public ProcessingProgramRecordItemDto(DateTimeOffset timeStamp, MachineProgramStatus machineProgramStatus, ProcessingProgramRecordDto owner)
        {
            this.TimeStamp = timeStamp;
            this.MachineProgramStatus = machineProgramStatus;
            this.OwningProcessingProgram = owner;
        }

        private ProcessingProgramRecordItemDto()
        {

        }
    }
}
