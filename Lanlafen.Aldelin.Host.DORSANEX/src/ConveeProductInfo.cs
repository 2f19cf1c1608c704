/*
 * Builds a convee's timing record for one product: station times are filled against its equipment,
 * the slowest sets the beat, and processing spans one beat per station.
 */
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ConveeProductInfo
{
	public string Convee { get; set; }

	public string ProductCode { get; set; }

	public Dictionary<EquipmentIdent, TimeSpan> EquipmentTimes { get; set; }

	public TimeSpan BeatDuration { get; set; }

	public TimeSpan ProcessingDuration { get; set; }

	public DateTimeOffset ActiveFrom { get; set; }

	public DateTimeOffset? ActiveTo { get; set; }


	public ConveeProductInfo(ConveeInfo convee, string productCode, Dictionary<EquipmentIdent, TimeSpan> equipmentTimes,
		DateTimeOffset activeFrom, DateTimeOffset? activeTo)
	{
		Convee = convee.Name;
		ProductCode = productCode;
		DictionaryExtensions.AppendAbsent(equipmentTimes, convee.Equipments);
		// The beat is the longest station time, so 30s, 45s and 40s on three stations give a 45s
		// beat and 135s of processing; an empty dictionary makes Max throw.
		BeatDuration = equipmentTimes.Max(t => t.Value);
		ProcessingDuration = TimeSpan.FromSeconds(BeatDuration.TotalSeconds * convee.Equipments.Count());
		EquipmentTimes = new Dictionary<EquipmentIdent, TimeSpan>();
		foreach (var equipment in convee.Equipments)
		{
			// Only the convee's equipment is copied, and a station missing from equipmentTimes
			// throws KeyNotFoundException.
			EquipmentTimes.Add(equipment, equipmentTimes[equipment]);
		}
		ActiveFrom = activeFrom;
		ActiveTo = activeTo;
	}
}
