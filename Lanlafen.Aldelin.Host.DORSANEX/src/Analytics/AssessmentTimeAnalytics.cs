/*
 * Computes assessment-time analytics from processing program records and completed job operation
 * runs, for charts and for tables. The program chart and program table both call
 * GetAssessmentTimeData, then filter by program name and group the results. GetAssessmentTimeData
 * loads records that overlap the time window and joins in product, technology and control-program
 * details. For records that still have no program version, it infers one from the activity windows
 * that ExtractControlProgramInfos and GetPossibleControlPrograms return. The two operation methods
 * query JobOperationRun directly, keep completed runs that overlap the window, and group them by
 * operation and whole-second duration.
 */
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DORSANEX.Core.Extensions;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs.AssessmentTime;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analytics;

/// <summary>
/// Holds only the injected services; each public method builds its result from new database
/// queries.
/// </summary>
public class AssessmentTimeAnalytics
{
	private readonly IDatabaseContext dbContext;
	private readonly ControlProgramDataService controlProgramDataService;
	private readonly IEquipmentDataService equipmentDataService;
	private readonly IDateTimeOffsetProvider timeProvider;

	public AssessmentTimeAnalytics(IDatabaseContext dbContext, ControlProgramDataService controlProgramDataService,
		IEquipmentDataService equipmentDataService, IDateTimeOffsetProvider timeProvider)
	{
		this.dbContext = dbContext;
		this.controlProgramDataService = controlProgramDataService;
		this.equipmentDataService = equipmentDataService;
		this.timeProvider = timeProvider;
	}

	#region Chart

	/// <summary>
	/// Returns a lazily evaluated sequence: the records and the programInfos dictionary load on
	/// call, but the name filter, grouping and ordering run only when the caller enumerates it.
	/// Each item is a (full program name, rounded time) pair with its record count; for example,
	/// three "A #2" records whose times round to the same value give one item with Count 3.
	/// </summary>
	public IEnumerable<AssessmentTimeGroupItem> GetChartData(long[] equipmentIds, string[] programNames, DateTimeOffset startTime, DateTimeOffset endTime,
		CancellationToken cancellationToken = default)
	{
		// A null filter becomes empty, and the Where below treats empty as keeping every record.
		programNames ??= [];
		// Program filtering happens here, after loading: a record stays when the name
		// GetProgramName returns for its MainProgram equals one of programNames exactly.
		var assessmentTimeData = GetAssessmentTimeData(equipmentIds, programNames, startTime, endTime, cancellationToken)
			.Where(x => !programNames.Any() || programNames.Any(c => c == controlProgramDataService.GetProgramName(x.MainProgram)));
		// Maps the id of every control program version in the reference book to "name
		// #versionNumber", so any version id assigned in GetAssessmentTimeData can be looked up.
		var programInfos = dbContext.Session.Query.All<ReferenceBookOfControlPrograms>()
			.SelectMany(pr => pr.Versions.Select(v => new { id = v.Id, number = v.VersionNumber, name = pr.Name })).ToDictionary(pr => pr.id, pr => $"{pr.name} #{pr.number}");
		Func<AssessmentTimeInfo, string> getProgramFullName = (model) =>
		{
			var result = "";
			// Records without a program version number fall back to MainProgram, which on
			// Heidenhain equipment with a non-blank tag already holds that tag.
			if (!model.Program.VersionNumber.HasValue)
			{
				result = model.MainProgram;
			}
			else
			{
				// In the mappings in GetAssessmentTimeData, VersionId and VersionNumber are set
				// together from the same program version, either by the left join or by
				// ExtractControlProgramInfos.
				result = programInfos[model.Program.VersionId!.Value];
				// The product suffix is added only when both a product version number and a
				// non-blank product name exist, giving for example "Prog #3 -> Part #2".
				if (model.Product.VersionNumber.HasValue && !string.IsNullOrWhiteSpace(model.Product.Name))
				{
					result += $" -> {model.Product.Name} #{model.Product.VersionNumber}";
				}
			}
			return result;
		};
		// Output is ordered by time only, so different program names interleave.
		return assessmentTimeData
			.Select(item => new AssessmentTimeItem
			{
				ObjectName = getProgramFullName(item),
				AssessmentTime = item.AssessmentTime.RoundSeconds()
			})
			.GroupBy(it => new { it.ObjectName, it.AssessmentTime })
			.Select(group => new AssessmentTimeGroupItem
			{
				ObjectName = group.Key.ObjectName,
				AssessmentTime = group.Key.AssessmentTime,
				Count = group.Count()
			})
			.OrderBy(g => g.AssessmentTime);
	}

	#endregion Chart

	#region Table

	/// <summary>
	/// Unlike GetChartData, this first narrows equipmentIds to the ids the equipment service
	/// reports as available, and it materializes the result; the returned IQueryable wraps an
	/// in-memory list.
	/// </summary>
	public IEnumerable<AssessmentTimeTableGroup> GetTableData(
		long[] equipmentIds,
		string[] programNames,
		double interval,
		DateTimeOffset startTime,
		DateTimeOffset endTime,
		CancellationToken cancellationToken = default)
	{
		equipmentIds = equipmentDataService.GetAvailableEquipments<EquipmentThinModel>(equipmentIds)
			.Select(eq => eq.Id)
			.ToArray();
		programNames ??= [];
		var assessmentTimeData = GetAssessmentTimeData(equipmentIds, programNames, startTime, endTime, cancellationToken)
			.Where(r => !programNames.Any() || programNames.Any(c => c == controlProgramDataService.GetProgramName(r.MainProgram)))
			.ToList();
		// Creates one group per (operation id, program version id, program name); in the joined
		// branch of GetAssessmentTimeData, OperationId is 0 when no operation matched, so such
		// records share a group for each program. Groups are sorted by ProgramName, then
		// TechnologyVersionName.
		return assessmentTimeData
			.GroupBy(r => (
				r.Technology.OperationId,
				r.Program.VersionId,
				r.Program.Name
			))
			.Select(group => new AssessmentTimeTableGroup(group, interval))
			.OrderBy(group => group.ProgramName)
			.ThenBy(group => group.TechnologyVersionName)
			.ToList()
			.AsQueryable();
	}

	#endregion Table

	#region OperationAssessmentTimeAnalitycs

	/// <summary>
	/// Builds a histogram of completed run durations for each technology operation, along with the
	/// smallest and largest duration seen.
	/// </summary>
	public TimeChart GetOperationAssessmentTimeChartData(long[] operationIdList, DateTimeOffset startDate, DateTimeOffset endDate)
	{
		// Read once, so every run's duration is measured against the same instant.
		var now = timeProvider.Now;
		// Deferred query of the requested ids that actually exist; its Any() is false when the
		// list is empty or none of the ids exist, and that value is the condition passed to
		// WhereOnCondition.
		var operationIds = dbContext.Session.Query.All<TechnologyOperation>()
			.Where(op => operationIdList.Contains(op.Id))
			.Select(op => op.Id);
		// totalMin and totalMax start at the opposite extremes and both fall back to zero when no
		// run matches.
		var totalMin = TimeSpan.MaxValue;
		var totalMax = TimeSpan.MinValue;
		// A run counts when it is Completed and overlaps [startDate, endDate), meaning it starts
		// before endDate and has no end or ends after startDate. Initializer members are assigned
		// in order, so Items, forced by ToList, updates totalMin and totalMax before MinTime and
		// MaxTime read them; if Items came later, both would report zero.
		var result = new TimeChart
		{
			Items = dbContext.Session.Query.All<JobOperationRun>()
				.Where(r => r.StartTime < endDate && (r.EndTime == null || r.EndTime > startDate) && r.Status == OperationStatus.Completed)
				.WhereOnCondition(operationIds.Any(), r => operationIds.Contains(r.TechnologyOperation.Id))
				.AsEnumerable()
				.Select(record =>
					{
						// The int cast truncates to whole seconds (90.7 s becomes 90 s), so
						// grouping merges runs that fall within the same second.
						var model = new OperationAssessmentTimeItem
						{
							OperationId = record.TechnologyOperation.Id,
							OperationName = record.TechnologyOperation.Name,
							AssessmentTime = TimeSpan.FromSeconds((int)record.GetTotalRunPeriodsDuration(now).TotalSeconds)
						};

						// This side effect runs once per run only because ToList enumerates the
						// sequence a single time.
						totalMin = totalMin > model.AssessmentTime ? model.AssessmentTime : totalMin;
						totalMax = totalMax < model.AssessmentTime ? model.AssessmentTime : totalMax;

						return model;
					})
				.GroupBy(it => new { it.OperationId, it.OperationName, it.AssessmentTime })
				.Select(group => new TimeChartItem
				{
					Id = group.Key.OperationId,
					Title = group.Key.OperationName,
					Time = group.Key.AssessmentTime,
					Count = group.Count()
				})
				.OrderBy(g => g.Time)
				.ToList(),
			MinTime = totalMin == TimeSpan.MaxValue ? TimeSpan.Zero : totalMin,
			MaxTime = totalMax == TimeSpan.MinValue ? TimeSpan.Zero : totalMax
		};

		return result;
	}

	/// <summary>
	/// Uses the same run filter as the chart, but the duration comes from
	/// GetCompletedRunPeriodsDuration with no reference time, and each item also carries the
	/// operation's configured Duration and IsReadOnly. Runs are grouped by operation id alone; the
	/// run query executes only when the returned sequence is enumerated.
	/// </summary>
	public IQueryable<OperationAssessmentTimeTableGroup> GetOperationAssessmentTimeTableQuery(long[] operationIdList, DateTimeOffset startDate, DateTimeOffset endDate, double interval)
	{
		var now = timeProvider.Now;
		var operationIds = dbContext.Session.Query.All<TechnologyOperation>()
			.Where(op => operationIdList.Contains(op.Id))
			.Select(op => op.Id);

		return dbContext.Session.Query.All<JobOperationRun>()
			.Where(r => r.StartTime < endDate && (r.EndTime == null || r.EndTime > startDate) && r.Status == OperationStatus.Completed)
			.WhereOnCondition(operationIds.Any(), r => operationIds.Contains(r.TechnologyOperation.Id))
			.AsEnumerable()
			.Select(it =>
				new OperationAssessmentTimeGroupItem
				{
					AssessmentTime = TimeSpan.FromSeconds((int)it.GetCompletedRunPeriodsDuration().TotalSeconds),
					CurrentAssessmentTime = it.TechnologyOperation.Duration,
					OperationId = it.TechnologyOperation.Id,
					IsReadOnly = it.TechnologyOperation.IsReadOnly,
					OperationName = it.TechnologyOperation.Name
				}
			)
			.GroupBy(r => new OperationAssessmentTimeGroupKey(r.OperationId))
			.Select(group => new OperationAssessmentTimeTableGroup(group, interval))
			.OrderBy(group => group.OperationName)
			.AsQueryable();
	}

	#endregion OperationAssessmentTimeAnalitycs

	/// <summary>
	/// Loads records overlapping [startTime, endTime) in two branches: records without a product
	/// version go through MapToInfo, and records with one go through a chain of joins. Records that
	/// still lack a program version id then get one inferred from technology activity windows.
	/// </summary>
	private AssessmentTimeInfo[] GetAssessmentTimeData(
		long[] equipmentIds,
		string[] programNames,
		DateTimeOffset startTime,
		DateTimeOffset endTime,
		CancellationToken cancellationToken = default)
	{
		// Processing records reference equipment by driver identifier, not by id.
		var driverIdentifiers = equipmentDataService.GetAvailableEquipments<EquipmentMainChannelModel>(equipmentIds)
			.Select(eq => eq.DriverIdentifier)
			.ToArray();
		// The condition is true when identifiers came back or the caller passed ids; then, if no
		// identifiers came back, the Contains predicate matches no record.
		var programRecords = dbContext.Session.Query.All<ProcessingProgramRecord>()
			.Where(r => r.StartDate < endTime && (r.EndDate == null || r.EndDate > startTime))
			.WhereOnCondition(driverIdentifiers.Any() || equipmentIds?.Length > 0, r => driverIdentifiers.Contains(r.DriverIdentifier));

		// Checked between stages because each following ToList or ToArray runs a database query.
		cancellationToken.ThrowIfCancellationRequested();

		// The inner join on DriverIdentifier drops records whose driver matches no equipment, and
		// it yields one row per equipment that shares the driver.
		var programRecordsWithoutVersion = programRecords
			.Where(r => r.ProductVersion == null)
			.Join(dbContext.Session.Query.All<Equipment>(), r => r.DriverIdentifier, e => e.DriverIdentifier, (record, equipment)
				=> new Tuple<ProcessingProgramRecord, ParseNcDataType>(record, equipment.ParseNcDataType))
			.MapToInfo()
			.ToList();

		cancellationToken.ThrowIfCancellationRequested();

		// Versioned records need equipment, product version and product, which are inner joins;
		// operation, stage, technology version, program version and program are left joins and may
		// be null. In memory, AssessmentTime falls back to MachineTime, and on Heidenhain
		// equipment a non-blank ControlProgramTag replaces both MainProgram and the program name.
		var result = programRecordsWithoutVersion
			.Concat(programRecords.Where(r => r.ProductVersion != null)
				.Join(dbContext.Session.Query.All<Equipment>(), r => r.DriverIdentifier, e => e.DriverIdentifier, (record, equipment) => new { record, equipment })
				.Join(dbContext.Session.Query.All<ProductVersion>(), s => s.record.ProductVersion, pv => pv, (s, pv) => new { s.record, s.equipment, productVersion = pv, productId = pv.Product.Id })
				.Join(dbContext.Session.Query.All<ReferenceBookOfProducts>(), s => s.productId, pr => pr.Id,
					(s, pr) => new { s.record, s.equipment, s.productVersion, product = pr })
				.LeftJoin(dbContext.Session.Query.All<NCProgramTechnologyOperation>(), s => s.record.Operation, op => op, (s, op) => new { s.record, s.equipment, s.productVersion, s.product, operation = op })
				.LeftJoin(dbContext.Session.Query.All<TechnologyStage>(), s => s.operation.Stage, st => st, (s, st) => new
				{
					s.record,
					s.equipment,
					s.operation,
					s.productVersion,
					s.product,
					stageName = st.Name,
					technologyVersionId = st.TechnologyVersion.Id
				})
				.LeftJoin(dbContext.Session.Query.All<TechnologyVersion>(), s => s.technologyVersionId, tv => tv.Id,
					(s, tv) => new
					{
						s.record,
						s.equipment,
						s.operation,
						s.productVersion,
						s.product,
						s.stageName,
						technologyName = tv.Name,
						technologyId = tv.Technology.Id,
						technologyVersion = tv,
						technology = tv.Technology
					})
				.LeftJoin(dbContext.Session.Query.All<VersionOfControlProgram>(), s => s.record.VersionOfControlProgram, pv => pv, (s, pv) => new
				{
					s.record,
					s.equipment,
					s.operation,
					s.stageName,
					s.technologyName,
					s.productVersion,
					s.product,
					s.technologyVersion,
					s.technology,
					programVersion = pv
				})
				.LeftJoin(dbContext.Session.Query.All<ReferenceBookOfControlPrograms>(), s => s.programVersion.ControlProgram, p => p,
					(s, p) => new
					{
						s.record,
						s.equipment,
						s.operation,
						s.stageName,
						s.technologyName,
						s.productVersion,
						s.product,
						s.programVersion,
						s.technologyVersion,
						s.technology,
						programName = p.Name
					}).AsEnumerable().Select(ss => new AssessmentTimeInfo
					{
						DriverIdentifier = ss.record.DriverIdentifier,
						EquipmentId = ss.equipment.Id,
						Channel = ss.record.Number,
						EventStartTime = ss.record.StartDate,
						AssessmentTime = ss.record.AssessmentTime ?? ss.record.MachineTime,
						MachineTime = ss.record.MachineTime,
						MainProgram = ss.equipment.ParseNcDataType == ParseNcDataType.Heidenhain && !string.IsNullOrWhiteSpace(ss.record.ControlProgramTag)
							? ss.record.ControlProgramTag
							: ss.record.MainProgram,
						Product = new Analitycs.AssessmentTime.ProductInfo
						{
							VersionId = ss.productVersion.Id,
							VersionNumber = ss.productVersion.VersionNumber,
							Code = ss.product.Code,
							Name = ss.product.Name
						},
						Program = new ProgramVersionInfo
						{
							VersionId = ss.programVersion?.Id,
							Name = ss.equipment.ParseNcDataType == ParseNcDataType.Heidenhain && !string.IsNullOrWhiteSpace(ss.record.ControlProgramTag)
								? ss.record.ControlProgramTag
								: (ss.programName ?? ss.record.MainProgram),
							VersionNumber = ss.programVersion?.VersionNumber,
							VersionName = ss.programVersion != null ? ss.programVersion.Name : ""
						},
						Technology = new TechnologyInfo
						{
							OperationId = ss.operation?.Id ?? 0,
							Duration = ss.operation?.Duration,
							OperationName = ss.operation != null ? ss.operation.Name : "",
							StageName = ss.stageName,
							TechnologyName = ss.technologyName,
							TechnologyId = ss.technology?.Id,
							TechnologyVersionId = ss.technologyVersion?.Id
						}
					})).ToArray();
		// Keeps the first equipment id per driver identifier, used to place records that carry no
		// EquipmentId.
		var equipmentMap = dbContext.Session.Query.All<Equipment>()
			.GroupBy(eq => eq.DriverIdentifier)
			.ToDictionary(gr => gr.Key, gr => gr.First().Id);

		// Only records without a program version id are enriched, and only if an equipment can be
		// resolved. Records sharing equipment, channel and program form one group, so the
		// candidate versions are loaded once per group.
		var itemsGroups = result
			.Where(r => !r.Program.VersionId.HasValue && (r.EquipmentId.HasValue || equipmentMap.ContainsKey(r.DriverIdentifier)))
			.GroupBy(r => {
				return new
				{
					equipmentId = r.EquipmentId ?? equipmentMap[r.DriverIdentifier],
					r.Channel,
					program = r.MainProgram,
				};})
			.ToDictionary(gr => gr.Key, gr => gr.ToArray());

		// Assignments go through item.Program, the same object that result references, so the
		// returned array sees the inferred version; start times with no match keep a null
		// VersionId.
		foreach (var key in itemsGroups.Keys) {
			var timePoints = itemsGroups[key].Select(p => p.EventStartTime).ToArray();
			var controlProgramInfos = ExtractControlProgramInfos(key.equipmentId, key.Channel, key.program, timePoints);
			foreach (var item in itemsGroups[key])
			{
				if (controlProgramInfos.TryGetValue(item.EventStartTime, out var controlProgramInfo))
				{
					item.Program.VersionId = controlProgramInfo.VersionId;
					item.Program.VersionNumber = controlProgramInfo.VersionNumber;
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Maps each start time to the first candidate whose channel matches or is unset, whose file
	/// name matches case-insensitively, and whose window satisfies Start &lt;= time &lt; End.
	/// Unmatched times are absent from the result; for example, a window from 08:00 to 12:00 covers
	/// a run starting at 08:00 but not one starting at 12:00.
	/// </summary>
	private Dictionary<DateTimeOffset, ProgramVersionInfo> ExtractControlProgramInfos(long equipmentId, int channel, string? program, DateTimeOffset[] timePoints)
	{
		// Normalized with the same GetProgramName used by the public name filters.
		program = controlProgramDataService.GetProgramName(program);
		var allPossibleControlPrograms = GetPossibleControlPrograms(equipmentId);
		var programVersionDefaultInfo = dbContext.Session.Query.All<VersionOfControlProgram>()
			.Where(x => x.VersionStatus == Status.Active)
			.Where(x => x.ControlProgram.Channel == null || x.ControlProgram.Channel == channel)
			.ToArray()
			.Where(x => FileNameHelper.Equals(x.FileName, program))
			.Select(x => new ProgramVersionInfo
			{
				VersionId = x.Id,
				VersionNumber = x.VersionNumber
			})
			.FirstOrDefault();
		// A repeated start time produces the same lookup and overwrites its entry with an equal
		// value.
		var result = new Dictionary<DateTimeOffset, ProgramVersionInfo>();
		foreach (var timePoint in timePoints)
		{
			// If windows overlap, the first candidate in query result order wins.
			var programVersionInfo = allPossibleControlPrograms
				.Where(x => !x.Channel.HasValue || x.Channel == channel)
				.Where(x => !string.IsNullOrWhiteSpace(x.FileName) && string.Equals(program, x.FileName, StringComparison.InvariantCultureIgnoreCase))
				.Where(x => x.Start <= timePoint && x.End > timePoint)
				.Select(x => new ProgramVersionInfo
				{
					VersionId = x.ControlProgramVersionId,
					VersionNumber = x.VersionNumber
				})
				.FirstOrDefault();
			if (programVersionInfo != null)
			{
				result[timePoint] = programVersionInfo;
			}
		}
		return result;
	}

	/// <summary>
	/// Collects stage-equipment assignments for the equipment, either direct or through any
	/// working-center group containing it, and keeps those whose stage belongs to a Valid
	/// technology version. Returns each control program version linked to them, using that
	/// technology version's ActiveFrom and ActiveTo as the window.
	/// </summary>
	private ProgramVersionActivityInfo[] GetPossibleControlPrograms(long equipmentId)
	{
		var validTechnologyVersions = dbContext.Session.Query.All<TechnologyVersion>()
			.Where(x => x.LifeCycleState == LifeCycleState.Valid);
		return dbContext.Session.Query.All<ReferenceBookOfGroupOfWorkingCenters>()
			.SelectMany(gr => gr.WorkCentres.Where(wc => wc.Id == equipmentId).Select(eq => gr))
			.Distinct()
			.Join(dbContext.Session.Query.All<TechnologyStageEquipment>(),
				gr => gr,
				tse => tse.Group,
				(gr, tse) => tse)
			.Union(dbContext.Session.Query.All<TechnologyStageEquipment>().Where(tse => tse.Equipment != null && tse.Equipment.Id == equipmentId))
			.Distinct()
			.Join(dbContext.Session.Query.All<TechnologyStage>(), tse => tse.Stage, st => st, (tse, st)
				=> new { versionId = st.TechnologyVersion.Id, tse = tse })
			.Join(validTechnologyVersions, x => x.versionId, tv => tv.Id, (x, tv)
				=> new { tse = x.tse, start = tv.ActiveFrom, end = tv.ActiveTo, versionNumber = tv.VersionNumber })
			.Join(dbContext.Session.Query.All<NCProgramEquipmentTechnologyOperationAssociation>(), x => x.tse, nc => nc.TechnologyStageEquipment, (x, nc)
				=> new { x.start, x.end, x.versionNumber, nc.VersionOfControlProgram })
			.Join(dbContext.Session.Query.All<VersionOfControlProgram>(), x => x.VersionOfControlProgram, pv => pv, (x, pv) => new ProgramVersionActivityInfo
			{
				End = x.end,
				Start = x.start,
				ControlProgramVersionId = pv.Id,
				VersionNumber = pv.VersionNumber,
				Channel = pv.ControlProgram.Channel,
				FileName = pv.FileName
			})
			.ToArray();
	}
}
