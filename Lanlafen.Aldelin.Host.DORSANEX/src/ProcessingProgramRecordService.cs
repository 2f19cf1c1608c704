/*
 * Reads processing program records and control program versions through the Query entry point. Get
 * wraps a stored record into a type the caller chooses. GetWorkingSegments turns a record's
 * time-stamped status events into working intervals by walking them in the given order and
 * tracking a single open start. GetProcessingProgramByEqipmentAndChannelQuery builds a deferred
 * query of active program versions that have a file, optionally narrowed to one equipment's
 * technology and workcenter links and to one channel.
 */
using System;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using System.Linq.Expressions;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProcessingProgramRecordService : IProcessingProgramRecordService
{
    /// <summary>
    /// Returns null when no record has the id, and Get turns that into an exception.
    /// </summary>
    protected ProcessingProgramRecord GetEntity(long id)
    {
        return Query.All<ProcessingProgramRecord>().FirstOrDefault(r => r.Id == id);
    }

    public T Get<T>(long id) where T : class
    {
        var entity = GetEntity(id);

        if (entity == null)
        {
            throw new Exception("Processing program record not found");
        }

        // T must have a public constructor that accepts a ProcessingProgramRecord, otherwise
        // Activator throws MissingMethodException.
        return Activator.CreateInstance(typeof(T), entity) as T;
    }

    /// <summary>
    /// Возвращает отфильтрованные сегменты рабочего времени для заданной записи.  
    /// Если дата окончания записи превышает текущую, то она будет равна текущей.
    /// </summary>
    public DateTimeSegments GetWorkingSegments(ProcessingProgramRecord record)
    {
        // The first ToArray materializes the date and status pairs, so the tuple conversion runs
        // in memory. Events keep the order Items yields them in, and the segment builder relies on
        // that order being chronological.
        var items = record.Items.Select(x => new { x.Date, x.Status }).ToArray().Select(x => (x.Date, x.Status))
            .ToArray();

        return GetWorkingSegments(record.EndDate, items);
    }

    /// <summary>
    /// Формирует сегменты интервалов, в которых станок работал.
    /// Интервал открывается первым событием возобновления программы и закрывается событием завершения, паузы или неизвестным состоянием.
    /// Конец интервала не превышает <paramref name="endDate"></paramref> и текущее время.
    /// </summary>
    public DateTimeSegments GetWorkingSegments(DateTimeOffset? endDate,  (DateTimeOffset, MachineProgramStatus)[] items)
    {
            var result = new DateTimeSegments();
            DateTimeOffset? start = null;
            // This is the cap for every segment end, the earlier of now and endDate. For example,
            // an endDate of yesterday 18:00 gives 18:00, while a null or future endDate gives now.
            var equipmentCurrentState = DateTimeOffset.Now.Min(endDate ?? DateTimeOffset.Now);
            foreach (var item in items)
            {
                if (EventLogBaseStatusHelper.MachineProgramRecommenceStatuses
                    .Contains(item.Item2))
                {
                    // Only the first recommence of a run opens the segment. For example,
                    // recommence 10:00, recommence 10:05, pause 10:30 yields the single segment
                    // 10:00–10:30.
                    start ??= item.Item1;
                    continue;
                }

                // An Undefined status closes an open segment just like a pause or end, so time after
                // it is not counted as working until a new recommence event arrives.
                if (EventLogBaseStatusHelper.MachineProgramEndStatuses.Contains(item.Item2)
                    || EventLogBaseStatusHelper.MachineProgramPauseStatuses.Contains(item.Item2)
                    || item.Item2 == MachineProgramStatus.Undefined)
                {
                    if (start != null)
                    {
                        var segmentStart = start.Value;
                        var segmentEnd = item.Item1.Min(equipmentCurrentState);

                        // Skips empty or inverted segments, which occur when the cap lies at or
                        // before the start.
                        if (segmentEnd > segmentStart)
                        {
                            result.Add(new DateTimeSegment(segmentStart, segmentEnd));
                        }

                        start = null;
                    }

                    continue;
                }
            }

            // A segment still open after the last event runs up to the cap. For example,
            // recommence 11:00 with now 11:20 and no endDate gives 11:00–11:20.
            if (start != null)
            {
                var segmentStart = start.Value;
                var segmentEnd = equipmentCurrentState;

                if (segmentEnd > segmentStart)
                {
                    result.Add(new DateTimeSegment(segmentStart, segmentEnd));
                }
            }
            return result;
    }

    public IQueryable<ProcessingProgramForEquipment> GetProcessingProgramByEqipmentAndChannelQuery(long? equipmentId, int? channel)
    {
        IQueryable<VersionOfControlProgram> queryFilteredByEquipment;

        if (equipmentId != null)
        {
            // Capturing one instant keeps all activity-window comparisons in this query consistent
            // with each other.
            var now = DateTimeOffset.Now;
            var equipment = Query.Single<Equipment>(equipmentId.Value);
            var groups = equipment.EquipmentGroups.Select(x => x.Id).ToArray();

            // Разграничения по программам
            Expression<Func<NCProgramEquipmentTechnologyOperationAssociation, bool>> conditionLimitationsEquipmentOrGroups =
                x => equipment == x.TechnologyStageEquipment.Equipment || (equipment.EquipmentGroups != null && equipment.EquipmentGroups.Contains(x.TechnologyStageEquipment.Group));

            // Both bounds are strict, so a technology version whose ActiveFrom or ActiveTo equals
            // now is excluded.
            Expression<Func<NCProgramEquipmentTechnologyOperationAssociation, bool>> conditionOperationActive = 
                x => x.Operation.Stage.TechnologyVersion.LifeCycleState == LifeCycleState.Valid
                     && x.Operation.Stage.TechnologyVersion.ActiveFrom < now
                     && x.Operation.Stage.TechnologyVersion.ActiveTo > now;

            Expression<Func<NCProgramEquipmentTechnologyOperationAssociation, bool>> conditionNotNull = 
                x => x.VersionOfControlProgram != null;

            Expression<Func<NCProgramEquipmentTechnologyOperationAssociation, VersionOfControlProgram>> field = 
                nc => nc.VersionOfControlProgram;

            // Фильтрация по версиям программ
            queryFilteredByEquipment = Query.All<NCProgramEquipmentTechnologyOperationAssociation>()
                                   .Where(conditionLimitationsEquipmentOrGroups)
                                   .Where(conditionOperationActive)
                                   .Where(conditionNotNull)
                                   .Select(field);



            // The second source is the versions of every control program linked to this equipment
            // as workcenter, or to one of its groups by id.
            var versions = Query.All<ControlProgramToWorkcenterLink>()
                .Where(x => x.Workcenter == equipment || groups.Contains(x.Group.Id))
                .SelectMany(x => x.ControlProgram.Versions);

            // Concat keeps duplicates from the two sources, and the Distinct below removes them.
            queryFilteredByEquipment = queryFilteredByEquipment.Concat(versions);
        }
        else
        {
            queryFilteredByEquipment = Query.All<VersionOfControlProgram>();
        }


        // Programs without a channel stay available for every requested channel.
        if (channel != null)
        {
            queryFilteredByEquipment = queryFilteredByEquipment
                .Where(x => x.ControlProgram.Channel == null ||
                            x.ControlProgram.Channel == channel);
        }

        // Only active versions with a file are kept, after the equipment and channel filters.
        // Products is always an empty string, and the result stays a deferred query until it is
        // enumerated.
        return queryFilteredByEquipment.Where(v => v.VersionStatus == Status.Active && v.File != null).Distinct()
            .Select(version => new ProcessingProgramForEquipment
            {
                Id = version.Id,
                ProgramId = version.ControlProgram.Id,
                ProgramName = version.Name,
                ProgramFileName = version.FileName,
                Products = string.Empty,
                Department =  version.ControlProgram.Department.Name,
                Comment = version.ControlProgram.Comment,
                Channel = version.ControlProgram.Channel,
                ProcessingTypeName = version.ControlProgram.ProcessingType.Name,
                FileModificationDate = version.FileModificationDate,
                IsAccepted = version.IsAccepted
            })
            .AsQueryable();
    }
}
