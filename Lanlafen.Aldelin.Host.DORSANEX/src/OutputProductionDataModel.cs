/*
 * Immutable production record of one work center at a time stamp, holding quantities or planned
 * data with optional product, operator and job.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public readonly record struct OutputProductionDataModel(
    long Id,
    long WorkCenterId,
    DateTimeOffset TimeStamp,
    OutputAnalyticsDataType DataType,
    long? ProductId,
    long? OperatorId,
    long? JobId,
    string MainProgram,
    decimal AcceptedQuantity,
    decimal RejectedQuantity,
    decimal UnknownQuantity,
    double? PlannedData,
    int? Channel
    );
