/*
 * Immutable copy of a journal's resolved type, day limit and row cap, so clearing can run from
 * plain values.
 */
using System;

namespace DORSANEX.CommonServices.ClearService
{
    public class ClearJournalEntityDto
    {
        public Type EntityType { get; }
        public int Days { get; }
        public int? MaxRecordCount { get; }

        public ClearJournalEntityDto(Type entityType, int days, int? maxRecordCount)
        {
            EntityType = entityType;
            Days = days;
            MaxRecordCount = maxRecordCount;
        }
    }
}
