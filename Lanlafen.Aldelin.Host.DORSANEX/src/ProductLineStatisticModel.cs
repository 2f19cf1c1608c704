/*
 * Describes one product-line lot: its transport code, model and number, second-run flags, status,
 * overall start, end and duration, a period per equipment, and indicator values held as key, name
 * and value strings.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProductLineStatisticModel
{
	public string TransportCode { get; set; }

	public string Model { get; set; }

	public string Number { get; set; }

	public bool HasSecondRun { get; set; }

	public bool IsSecondRun { get; set; }

	public ProductLineLotStatus LotStatus { get; set; }

	public DateTimeOffset StartTime { get; set; }

	public DateTimeOffset? EndTime { get; set; }

	public TimeSpan TotalDuration { get; set; }

	public KeyValuePair<EquipmentIdent, PeriodStatModel>[] EquipmentTimes { get; set; }

	public IndicatorValuePair[] IndicatorsValue { get; set; }
}

public class IndicatorValuePair
{
	public string Key { get; set; }

	public string Name { get; set; }

	public string Value { get; set; }
}
