/*
 * Builds analytics for switched-off periods of one equipment channel. Closed shutdowns overlapping
 * the time window are loaded first. Each is then bracketed by the nearest machine-statistics
 * events before and after it, and shutdowns missing either bracket are dropped. For each remaining
 * shutdown, the parts that should have been produced are summed from control-program versions
 * matching the programs that ran between those brackets. The pipeline is lazy until the final
 * ToArray, so every query per shutdown runs during that call.
 */
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ShutdownAnalyticsDataService
{
	/// <summary>
	/// Five-second margin used by both bracketing queries to choose statistics events near the
	/// shutdown edges.
	/// </summary>
	private static TimeSpan EPS = TimeSpan.FromSeconds(5);

	protected class AnalyticsData
	{
		public MachineStateRecord Record { get; set; } = null!;

		public MachineStatisticsEvent LatestBefore { get; set; } = null!;

		public MachineStatisticsEvent EarlestAfter { get; set; } = null!;

		public int MissedParts { get; set; }
	}

	public virtual ShutdownAnalyticsData[] GetShutdownAnalyticsData(EquipmentMainChannelModel equipment, int channelNumber, DateTimeOffset startTime, DateTimeOffset endTime)
	{
		var driverId = equipment.DriverIdentifier;

		var shutdowns = GetShutdownPeriods(startTime, endTime, driverId, channelNumber)
				.Select(x => new AnalyticsData
				{
					Record = x,
					LatestBefore = GetLatestBeforeStatistics(driverId, channelNumber, x),
					EarlestAfter = GetEarlestAfterStatistics(driverId, channelNumber, x)
				})
				.Where(x => x.EarlestAfter != null && x.LatestBefore != null);

		var shutdownsWithMissedParts = ConsiderToProgram(shutdowns, equipment, channelNumber);

		// EndDate is non-null here because GetShutdownPeriods only returns records whose EndDate
		// is set.
		return shutdownsWithMissedParts.Select(x => new ShutdownAnalyticsData(x.Record.Id, x.Record.StartDate.LocalDateTime, x.Record.EndDate!.Value.LocalDateTime, x.LatestBefore, x.EarlestAfter, x.MissedParts))
							.ToArray();
	}

	/// <summary>
	/// Issues one query per shutdown, then one version lookup per running program event found.
	/// </summary>
	protected virtual IEnumerable<AnalyticsData> ConsiderToProgram(IEnumerable<AnalyticsData> datas, EquipmentMainChannelModel equipment, int channelNumber)
	{
		foreach (var data in datas)
		{
			var progs = Query.All<NCProgramEvent>()
				.ByDriver(equipment.DriverIdentifier)
				.Where(x => x.Number == channelNumber)
				.Where(x => x.TimeStamp > data.LatestBefore.TimeStamp && x.TimeStamp < data.EarlestAfter.TimeStamp)
				.Where(x => x.Status == MachineProgramStatus.Running)
				.ToArray()
				.SelectMany(x => GetProgramVersion(equipment, x.MainProgram))
				.Where(x => x != null)
				.ToArray(); //force evaluates 

			// Sums NumberOfProducts over every version row returned; no events or versions gives
			// 0.
			data.MissedParts = progs.Select(x => x.NumberOfProducts).Sum();

			yield return data;
		}
	}

	/// <summary>
	/// Matches active versions whose file name equals the main program name. The association must
	/// link them to this equipment directly or through a group containing it as a work centre.
	/// </summary>
	protected virtual IQueryable<VersionOfControlProgram> GetProgramVersion(EquipmentMainChannelModel equipment, string mainProgram)
	{
		var ids = Query.All<NCProgramEquipmentTechnologyOperationAssociation>()
				.Where(x => x.TechnologyStageEquipment.Equipment.Id == equipment.Id || x.TechnologyStageEquipment.Group.WorkCentres.Select(eq => eq.Id).Contains(equipment.Id))
				.Where(x => x.VersionOfControlProgram != null)
				.Select(nc => nc.VersionOfControlProgram)
				.Where(v => v!.VersionStatus == Status.Active && v.FileName == mainProgram);
		return ids;
	}

	/// <summary>
	/// Keeps events with timestamps later than end minus five seconds, then takes the earliest. For
	/// example, with an end of 10:00:00, an event at 09:59:57 qualifies.
	/// </summary>
	protected virtual MachineStatisticsEvent? GetEarlestAfterStatistics(Guid driverId, int channelNumber, MachineStateRecord machineStateRecord) => Query.All<MachineStatisticsEvent>()
					.ByDriver(driverId)
					.Where(x => x.Number == channelNumber)
					.HasData()
					.Where(e => machineStateRecord.EndDate!.Value.LocalDateTime - e.TimeStamp < EPS)
					.OrderBy(e => e.TimeStamp)
					.FirstOrDefault();

	/// <summary>
	/// Keeps only events more than five seconds before the start, then takes the latest. With a
	/// start of 10:00:00, an event at 09:59:57 is excluded and one at 09:59:50 qualifies.
	/// </summary>
	protected virtual MachineStatisticsEvent? GetLatestBeforeStatistics(Guid driverId, int channelNumber, MachineStateRecord machineStateRecord) => Query.All<MachineStatisticsEvent>()
							.ByDriver(driverId)
							.Where(x => x.Number == channelNumber)
							.HasData()
							.Where(e => machineStateRecord.StartDate.LocalDateTime - e.TimeStamp > EPS)
							.OrderByDescending(e => e.TimeStamp)
							.FirstOrDefault();

	/// <summary>
	/// Uses an overlap test against the window. For a window of 10:00–11:00, a record from
	/// 09:30–10:15 is included and one from 11:00–11:30 is not.
	/// </summary>
	protected virtual MachineStateRecord[] GetShutdownPeriods(DateTimeOffset startTime, DateTimeOffset endTime, Guid driverId, int channelNumber) => Query.All<MachineStateRecord>()
			.Where(x => x.DriverIdentifier == driverId &&
					  x.Number == channelNumber &&
					  x.Type == MachineStateType.SwitchedOff &&
					  x.EndDate != null)
			.Where(x => x.StartDate < endTime && x.EndDate!.Value > startTime)
			.ToArray();
}
