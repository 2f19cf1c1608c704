/*
 * Marks an entity class as a clearable journal, with a default age limit in Days, an optional row
 * cap and the timestamp property compared against the cut-off. ClearService.AddTypes and
 * ClearTable read it.
 */
using System;
using Lanlafen.Reflection;

namespace DORSANEX.CommonServices.ClearService
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ClearJournalAttribute : Attribute
    {
        public int Days { get; private set; }

        public int? MaxItemCount { get; set; }

        public string TimeStampFieldName { get; set; }

        /// <summary>
        /// Leaves MaxItemCount null, which ClearTable treats as no cap on rows removed per run.
        /// </summary>
        public ClearJournalAttribute(int days, string timeStampFieldName)
        {
            Days = days;
            TimeStampFieldName = timeStampFieldName;
        }

        public ClearJournalAttribute(int days, int maxItemCount, string timeStampFieldName)
        {
            Days = days;
            MaxItemCount = maxItemCount;
            TimeStampFieldName = timeStampFieldName;
        }
    }
}
