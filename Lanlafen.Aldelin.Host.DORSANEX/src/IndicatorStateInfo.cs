/*
 * Describes an indicator's display state: id and text, module name, an optional value range with a
 * colormap, a nominal value, threshold settings, a validation flag and timestamped data points;
 * Id, Text and each point's DateTime are required.
 */
using System;
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public record ValueRangeInfo(string Colormap, double Min, double Max);

public record NominalInfo(long IndicatorId, decimal? Value);

public record ThresholdInfo(
    long? ParameterId,
    long? ThresholdDescriptorId,
    ThresholdType Type,
    bool? TolerantValue,
    decimal? Value);

public class IndicatorData
{
    public required DateTimeOffset DateTime { get; set; }
    public object Value { get; set; }
}

public class IndicatorStateInfo
{
    public required long Id { get; set; }
    public required string Text { get; set; }
    public string ModuleName { get; set; }
    public ValueRangeInfo ValueRange { get; set; }
    public NominalInfo Nominal { get; set; }
    public ThresholdInfo Threshold { get; set; }
    /// <summary>
    /// Data starts empty, and only this class can replace the list itself.
    /// </summary>
    public List<IndicatorData> Data { get; private set; } = [];
    public bool ValidationEnabled { get; set; }
}
