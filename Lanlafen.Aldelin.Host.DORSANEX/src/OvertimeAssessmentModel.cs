/*
 * Carries one product's convee, technology and actual times, plus per-equipment expected and
 * actual durations used to spot overtime.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class OvertimeAssessmentModel
{
	public string ProductCode { get; set; }

	public string ProductName { get; set; }

	public TimeSpan ConveeTime { get; set; }

	public TimeSpan TechnologyTime { get; set; }

	public TimeSpan ActualTime { get; set; }

	public EquipmentActualTime[] EquipmentTimes { get; set; }
}

public class EquipmentActualTime
{
	public EquipmentIdent Equipment { get; private set; }

	public TimeSpan ExpectedDuration { get; private set; }

	public TimeSpan ActualDuration { get; private set; }

	public EquipmentActualTime(EquipmentIdent equipment, TimeSpan expectedDuration, TimeSpan actualDuration)
	{
		Equipment = equipment;
		ExpectedDuration = expectedDuration;
		ActualDuration = actualDuration;
	}

	/// <summary>
	/// The comparison is strict, so a station taking exactly its expected duration is not
	/// overtimed.
	/// </summary>
	public bool IsOvertimed => ActualDuration > ExpectedDuration;
}
