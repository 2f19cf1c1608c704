/*
 * Carries one metatag update: the target program record id, fixed at construction, plus settable
 * tags and nullable version ids that the handler copies onto the record, where a null id clears
 * that version.
 */
using DORSANEX.Core.Pipeline.Messages;

namespace DORSANEX.Adapter.Core.EventHandlers.Program.Metatags
{
    public class AddMetatagToProgramRecordCommand
    {
        public long ProgramRecordId { get; }
        public string ControlProgramTag { get; set; }
        public string ProductTag { get; set; }
        public string TechnologyTag { get; set; }

        public long? ProgramVersionId { get; set; }
        public long? ProductVersionId { get; set; }
        public long? TechnologyVersionId { get; set; }

        public override string ToString() => $"AddMetatag: ProgramRecordId={ProgramRecordId}";

        public AddMetatagToProgramRecordCommand(long programRecordId)
        {
            ProgramRecordId = programRecordId;
        }
    }
}
