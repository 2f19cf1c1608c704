/*
 * Tracks one channel's current control program, subprogram and job program version ids, and
 * reports whether an incoming record changes them. Each Update overload builds a candidate value
 * from its input. It compares the candidate with the stored one through ValidationUtility.Equals.
 * Only when they differ does it replace the stored value and return true, so callers can skip work
 * on repeated or unchanged records.
 */
using Lanlafen.Aldelin.Host.DORSANEX;
using DORSANEX.Adapter.Dto;
using System.Diagnostics.CodeAnalysis;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation
{
    public class ChannelState
    {
        public ControlProgramState? ControlProgram { get; set; }
        public SubprogramState? Subprogram { get; set; }
        public long[]? JobProgramVersionIds { get; set; }

        public bool Update(ProcessingProgramRecordModel model, long[] suitableVersionIds)
        {
            // A record with an EndDate has finished, so the channel is left with no control
            // program (null) rather than a stale one.
            var newControlProgram = model.EndDate.HasValue ? null : new ControlProgramState
            {
                RecordId = model.Id,
                Name = model.MainProgram,
                VersionId = model.ControlProgramVersionId,
                SuitableVersionIds = suitableVersionIds,
            };

            if (ValidationUtility.Equals(newControlProgram, ControlProgram))
                return false;

            ControlProgram = newControlProgram;
            return true;
        }

        public bool Update(SubProgramRecordDto dto, long? suitableId)
        {
            // As with control programs, an ended subprogram record clears the state to null.
            var newSubprogram = dto.EndDate.HasValue ? null : new SubprogramState
            {
                RecordId = dto.Id,
                Name = dto.SubProgramName,
                SubprogramId = suitableId,
            };

            if (ValidationUtility.Equals(newSubprogram, Subprogram))
                return false;

            Subprogram = newSubprogram;
            return true;
        }

        public bool Update(JobActionBaseDto jobAction, long[]? versionIds)
        {
            // Only run and resume actions keep the version ids. Any other action clears them, so a
            // later run with the same ids again reports a change.
            var newJobVersionIds = jobAction is JobRunnedActionDto or JobResumedActionDto ? versionIds : null;
            if(ValidationUtility.Equals(newJobVersionIds, JobProgramVersionIds))
                return false;
            
            JobProgramVersionIds = newJobVersionIds;
            return true;
        }
    }

    public class ControlProgramState
    {
        public required long RecordId { get; init; }
        public required string Name { get; init; }
        public required long? VersionId { get; init; }
        /// <summary>
        /// Compared without regard to order, but duplicates count, because ValidationUtility sorts
        /// both arrays before comparing.
        /// </summary>
        public required long[] SuitableVersionIds { get; init; }
    }

    public class SubprogramState
    {
        public long RecordId { get; init; }
        public string Name { get; init; }
        public long? SubprogramId { get; init; }
    }
}
