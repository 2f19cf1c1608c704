/*
 * Gathers what is shown about one job: its equipment, planned, actual and adjusted time windows,
 * and its status. It also carries approval users, reasons, attachments, and either production or
 * maintenance details.
 */
using System.Text.Json.Serialization;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.DORSANEX.Host.Contracts.Data.JobAnalysis;

[JsonExcludeTypeInfo]
public class JobSummary
{
	public long Id { get; set; }

	public string Name { get; set; }

	public ProductionType ProductionType { get; set; }

	public string? EquipmentName { get; set; }

	public long? EquipmentId { get; set; }

	/// <summary>
	/// Three start/end pairs are kept side by side: planned, actual and adjusted, and any of them
	/// may be null.
	/// </summary>
	public DateTimeOffset? PlannedStart { get; set; }

	public DateTimeOffset? PlannedEnd { get; set; }

	public DateTimeOffset? ActualStart { get; set; }

	public DateTimeOffset? ActualEnd { get; set; }

	public DateTimeOffset? AdjustedStart { get; set; }

	public DateTimeOffset? AdjustedEnd { get; set; }

	/// <summary>
	/// PlannedDuration is always present, while ActualDuration may be null.
	/// </summary>
	public double PlannedDuration { get; set; }

	public double? ActualDuration { get; set; }

	public JobStatus Status { get; set; }

	public SecondaryJobStatus SecondaryStatus { get; set; }

	public string? Comment { get; set; }

	public string? Description { get; set; }

	public string? ExternalIdentifier { get; set; }

	public Reason? PostponeReason { get; set; }

	public Reason? UnderproductionReason { get; set; }

	public string? UnorderedStartApprovedByUser { get; set; }

	public string? UnfinishedCompletionApprovedByUser { get; set; }

	public IEnumerable<OvertimeReasonDuration> OvertimeReasonDurations { get; set; }

	public IEnumerable<MediaFile> MediaFiles { get; set; }

	public IEnumerable<DocumentLink> DocumentLinks { get; set; }

	/// <summary>
	/// Production and Maintenance are both nullable, so a consumer must check which one is set
	/// before reading it.
	/// </summary>
	public JobSummaryProduction? Production { get; set; }

	public JobSummaryMaintenance? Maintenance { get; set; }

	public string? ChannelName { get; set; }
}
