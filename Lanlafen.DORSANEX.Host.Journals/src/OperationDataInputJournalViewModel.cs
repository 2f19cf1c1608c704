/*
 * Holds one operation data input journal row as settable properties behind IIdContainer and
 * IOperationDataInputJournalModel. It records a value entered into a named field during one job
 * cycle, with the technology, operation, product version, operator and work center given by id or
 * name.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.DORSANEX.Host.Journals;

using Lanlafen.Aldelin.Host.DORSANEX;

public class OperationDataInputJournalViewModel:
  IIdContainer,
  IOperationDataInputJournalModel
{
  public long Id { get; set; }
  public DateTimeOffset Timestamp { get; set; }
  public string JobName { get; set; }
  public string TechnologyVersionName { get; set; }
  public long TechnologyVersionId { get; set; }
  public long TechnologyOperationId { get; set; }
  public string TechnologyOperationName { get; set; }
  public long CycleNumber { get; set; }
  public long ProductVersionId { get; set; }
  public string ProductVersionName { get; set; }
  public string DataInputFieldName { get; set; }
  public string DataInputValue { get; set; }
  public string OperatorName { get; set; }
  public long WorkCenterId { get; set; }
  public string WorkCenterName { get; set; }
}
