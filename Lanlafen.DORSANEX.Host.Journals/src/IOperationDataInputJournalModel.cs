/*
 * Describes a journal row that pairs a data input field name and value with job name, cycle number
 * and operator. Technology version, technology operation, product version and work center each
 * appear as an id and name pair, and the row is stamped by Timestamp.
 */
using System;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public interface IOperationDataInputJournalModel: IModelWithId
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
