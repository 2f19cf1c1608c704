/*
 * Pairs a control program version with the processing program record it suits; the only
 * constructor fixes both references.
 */
using System;

namespace DORSANEX.Adapter.Dto
{
    public class SuitableVersionOfControlProgramDto
    {
        public VersionOfControlProgramDto Version { get; private set; }
        public ProcessingProgramRecordDto ProgramRecord { get; private set; }

        public SuitableVersionOfControlProgramDto(VersionOfControlProgramDto version, ProcessingProgramRecordDto programRecord)
        {
            Version = version;
            ProgramRecord = programRecord;
        }
    }
}
