/*
 * Carries one product's convee and technology times, plus for each equipment its expected duration
 * and minimum, average and maximum durations.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class TimeAssessmentModel
{
	public string ProductCode { get; set; }

	public string ProductName { get; set; }

	public TimeSpan ConveeTime { get; set; }

	public TimeSpan TechnologyTime { get; set; }

	public EquipmentStatTime[] EquipmentTimes { get; set; }
}

public class EquipmentStatTime
{
	public EquipmentIdent Equipment { get; private set; }

	public TimeSpan ExpectedDuration { get; private set; }

	public TimeSpan MinDuration { get; private set; }

	public TimeSpan AvgDuration { get; private set; }

	public TimeSpan MaxDuration { get; private set; }

	/// <summary>
	/// Values are stored as given, and nothing here checks that minimum, average and maximum are in
	/// order or relate to the expected duration.
	/// </summary>
	public EquipmentStatTime(EquipmentIdent equipment, TimeSpan expectedDuration, TimeSpan minDuration,
		TimeSpan avgDuration, TimeSpan maxDuration)
	{
		Equipment = equipment;
		ExpectedDuration = expectedDuration;
		MinDuration = minDuration;
		AvgDuration = avgDuration;
		MaxDuration = maxDuration;
	}
}
