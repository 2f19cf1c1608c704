/*
 * An internal record holds one output data row: its identity and data type, optional product,
 * operator, shift, job and program keys, and three quantities.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    internal record OutputAnalyticsDataModel(
        long Id,
        int ParentSegmentId,
        OutputAnalyticsDataType DataType,
        long? ProductId,
        long? OperatorId,
        long? ShiftId,
        long? JobId,
        string? MainProgram,
        decimal AcceptedQuantity,
        decimal RejectedQuantity,
        decimal UnknownQuantity)
    {
        /// <summary>
        /// Declared outside the positional parameters and nullable, so it stays null until set
        /// after construction.
        /// </summary>
        public double? PlannedData { get; set; }
    }
}
