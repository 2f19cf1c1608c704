/*
 * Journal row for one signal record with driver identifier, date, name and description, plus work
 * centers as id-name pairs, which SignalRecordJournalMapper does not fill.
 */
using DORSANEX.Core.Contracts;
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class SignalRecordJournalViewModel : IIdContainer, ISignalRecordJournalModel
    {
        public long Id { get; set; }
        public IdNameModel[] WorkCenters { get; set; }
        public Guid DriverIdentifier { get; set; }
        public DateTimeOffset Date { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
