/*
 * Operator data input journal row: time, job, technology version and operation, cycle number,
 * product version, the input field name and entered value, operator, and work center, with ids and
 * names given in pairs.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IOperationDataInputJournalModel : IModelWithId
{
    DateTimeOffset Timestamp { get; set; }
    string JobName { get; set; }
    long TechnologyVersionId { get; set; }
    string TechnologyVersionName { get; set; }
    long TechnologyOperationId { get; set; }
    string TechnologyOperationName { get; set; }
    long CycleNumber { get; set; }
    long ProductVersionId { get; set; }
    string ProductVersionName { get; set; }
    string DataInputFieldName { get; set; }
    string DataInputValue { get; set; }
    string OperatorName { get; set; }
    long WorkCenterId { get; set; }
    string WorkCenterName { get; set; }
}
