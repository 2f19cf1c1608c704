/*
 * Describes one recorded output of a job: its time, quantity, comment, and operator, shift and
 * master names. It also lists the component batches consumed, each linking back through
 * ComponentConsumptionDetail.JobOutputId.
 */
using System.Text.Json.Serialization;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.DORSANEX.Host.Contracts.Data.JobAnalysis;

[JsonExcludeTypeInfo]
public class JobOutputDetail
{
	public long Id { get; set; }

	public DateTimeOffset Timestamp { get; set; }

	public QuantityModel Quantity { get; set; }

	public string? Comment { get; set; }

	public string? OperatorName { get; set; }

	public string? ShiftName { get; set; }

	public string? MasterName { get; set; }

	public ComponentConsumptionDetail[] ComponentConsumption { get; set; }
}
