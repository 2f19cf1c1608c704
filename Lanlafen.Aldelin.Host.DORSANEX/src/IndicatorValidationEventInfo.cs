/*
 * Event payload for an indicator validation, carrying the driver identity, the event times and
 * optional links to a control program version, subprogram, parameter, indicator, threshold
 * descriptor and threshold value. GetFieldValue exposes only Severity by name; any other field
 * name throws ArgumentOutOfRangeException.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[MakeTriggerWork]
[Title(nameof(Resources.Title_IndicatorValidationRecord))]
public class IndicatorValidationEventInfo : IIndicatorEventInfo
{
    public Guid DriverIdentifier { get; set; }

    public Guid DriverStateIdentifier { get; set; }

    public DateTimeOffset TimeStamp { get; set; }

    public DateTimeOffset EventStartTime { get; set; }

    /// <summary>
    /// Nullable, unlike EventStartTime, so an event can be recorded without an end time.
    /// </summary>
    public DateTimeOffset? EventEndTime { get; set; }

    public int Number { get; set; }

    public DriverDeviceClass Class { get; set; }

    [Title(nameof(Resources.Title_Severity))]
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
        nameof(Severity) => Severity,
        _ => throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field")
    };
}
