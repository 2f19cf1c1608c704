/*
 * Extends the indicator validation base model with an optional threshold severity and adds nothing
 * else.
 */
namespace Lanlafen.DORSANEX.Host.Journals;

using Lanlafen.Aldelin.Host.DORSANEX;

public class IndicatorValidationRecordJournalViewModel :
  IndicatorValidationRecordJournalBaseModel
{
  public ThresholdSeverity?                                  ThresholdSeverity {get; set;}
}
