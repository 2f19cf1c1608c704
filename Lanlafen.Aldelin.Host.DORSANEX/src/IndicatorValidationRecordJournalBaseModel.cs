/*
 * Two flat row shapes for indicator validation records, both identified through IIdContainer. The
 * base model keeps every reference as a nullable raw id, while the grid model swaps most of those
 * ids for IdNameModel pairs and adds fields for display.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IndicatorValidationRecordJournalBaseModel : IIdContainer
{
    public long Id { get; set; }
    public Guid DriverIdentifier { get; set; }
    public int Channel { get; set; }
    public DateTimeOffset StartDate { get; set; }
    public DateTimeOffset? EndDate { get; set; }
    public long? ProgramRecordId { get; set; }
    public long? SubprogramRecordId { get; set; }
    public long? ControlProgramVersionId { get; set; }
    public long? SubprogramId { get; set; }
    public long? ParameterId { get; set; }
    public long? IndicatorId { get; set; }
    public long? ThresholdDescriptorId { get; set; }
    public decimal? ThresholdValue { get; set; }
}

/// <summary>
/// Indicator, ThresholdDescriptor, ControlProgramVersion, Subprogram and Parameter replace the base
/// model's ids; WorkCenter, ParameterSet and Duration are additions; ProgramRecordId and
/// SubprogramRecordId stay raw ids in both classes.
/// </summary>
public class IndicatorValidationRecordJournalGridModel : IIdContainer
{
    public long Id { get; set; }
    public Guid DriverIdentifier { get; set; }
    public int Channel { get; set; }
    public DateTimeOffset StartDate { get; set; }
    public DateTimeOffset? EndDate { get; set; }
    public TimeSpan? Duration { get; set; }
    public long? ProgramRecordId { get; set; }
    public long? SubprogramRecordId { get; set; }
    public decimal? ThresholdValue { get; set; }
    public IdNameModel Indicator { get; set; }
    public IdNameModel ThresholdDescriptor { get; set; }
    public IdNameModel WorkCenter { get; set; }
    public IdNameModel ControlProgramVersion { get; set; }
    public IdNameModel Subprogram { get; set; }
    public IdNameModel ParameterSet { get; set; }
    public IdNameModel Parameter { get; set; }
}
