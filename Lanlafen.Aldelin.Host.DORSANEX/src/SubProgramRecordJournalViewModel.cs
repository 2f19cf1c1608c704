/*
 * Journal row for one subprogram record with identifiers, subprogram, start, optional end and
 * channel number, plus work centers, which SubProgramRecordJournalMapper leaves unset.
 */
using DORSANEX.Core.Contracts;
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class SubProgramRecordJournalViewModel: IIdContainer, ISubProgramRecordJournalModel
    {
        public long Id { get; set; }
        public Lanlafen.DORSANEX.Host.Contracts.IdNameModel[] WorkCenters { get; set; }
        public Guid DriverIdentifier { get; set; }
        public Guid EventIdentifier { get; set; }
        public string SubProgram { get; set; }
        public DateTimeOffset StartDate { get; set; }
        public DateTimeOffset? EndDate { get; set; }
        public int Channel { get; set; }
    }
}
