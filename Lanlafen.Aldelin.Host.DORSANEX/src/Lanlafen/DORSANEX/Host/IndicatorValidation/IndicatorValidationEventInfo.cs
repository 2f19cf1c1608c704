/*
 * Holds the data for an indicator validation record, with the driver, timing, severity, threshold
 * and program ids as plain settable properties. GetFieldValue resolves only the name "Severity"
 * and throws ArgumentOutOfRangeException for any other name, including null.
 */
using System;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation;

[Title("title_indicatorValidationRecord")]
public class IndicatorValidationEventInfo : IIndicatorEventInfo, IRecordEventInfo
{
    public Guid DriverIdentifier { get; set; }
    public DateTimeOffset TimeStamp { get; set; }
    public DateTimeOffset EventStartTime { get; set; }
    public DateTimeOffset? EventEndTime { get; set; }
    /// <summary>
    /// Severity carries its own title key and is the one property that GetFieldValue can return.
    /// </summary>
    [Title("title_severity")]
    public ThresholdSeverity? Severity { get; set; }
    public long? ControlProgramVersionId { get; set; }
    public long? SubprogramId { get; set; }
    public long? ParameterId { get; set; }
    public long? IndicatorId { get; set; }
    public long? ThresholdDescriptorId { get; set; }
    public decimal? ThresholdValue { get; set; }

    /// <inheritdoc />
    public object GetFieldValue(string fieldName) => fieldName switch
    {
        "Severity" => Severity,
        _ => throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field")
    };
}
