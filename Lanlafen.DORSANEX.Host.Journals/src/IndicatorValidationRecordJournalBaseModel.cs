/*
 * Holds the raw columns of an indicator validation record: driver, channel and time span, plus a
 * set of optional foreign ids and a threshold value, with no behavior.
 * IndicatorValidationRecordJournalViewModel derives from it and adds a severity.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class IndicatorValidationRecordJournalBaseModel :
  IIdContainer,
  IModelWithId
{
  public long                Id                       {get; set;}
  public Guid                DriverIdentifier         {get; set;}
  public int                 Channel                  {get; set;}
  public DateTimeOffset      StartDate                {get; set;}
  public DateTimeOffset?     EndDate                  {get; set;}
  /// <summary>
  /// Each of these ids is nullable, so a record may link to none of them.
  /// </summary>
  public long?               ProgramRecordId          {get; set;}
  public long?               SubprogramRecordId       {get; set;}
  public long?               ControlProgramVersionId  {get; set;}
  public long?               SubprogramId             {get; set;}
  public long?               ParameterId              {get; set;}
  public long?               IndicatorId              {get; set;}
  public long?               ThresholdDescriptorId    {get; set;}
  public decimal?            ThresholdValue           {get; set;}
}
