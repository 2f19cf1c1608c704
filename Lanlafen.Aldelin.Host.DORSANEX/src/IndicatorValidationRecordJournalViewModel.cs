/*
 * Adds the threshold descriptor's severity, null when there is no descriptor, to the journal row.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class IndicatorValidationRecordJournalViewModel : IndicatorValidationRecordJournalBaseModel
    {
        public ThresholdSeverity? ThresholdSeverity { get; set; }
    }
}
