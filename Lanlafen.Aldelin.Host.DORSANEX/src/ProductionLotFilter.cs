/*
 * Criteria for looking up production lots: equipment ids, a start and end date, a transport code,
 * and serial and part pairs for the engine, clutch, ClutchPr, gearbox and starter.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProductionLotFilter
{
	public long[] EquipmentIdList { get; set; }

	public DateTimeOffset StartDate { get; set; }

	public DateTimeOffset EndDate { get; set; }

	public string TransportCode { get; set; }

	public string EngineSerial { get; set; }

	public string EnginePart { get; set; }

	public string ClutchSerial { get; set; }

	public string ClutchPart { get; set; }

	public string ClutchPrSerial { get; set; }

	public string ClutchPrPart { get; set; }

	public string GearboxSerial { get; set; }

	public string GearboxPart { get; set; }

	public string StarterSerial { get; set; }

	public string StarterPart { get; set; }
}
