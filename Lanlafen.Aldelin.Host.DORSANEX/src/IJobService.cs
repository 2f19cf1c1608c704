using DORSANEX.Core.Grid;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Production and maintenance job life cycle: scheduling, starting, operations and cycles,
/// suspending, postponing, completing, plus queries over running periods.
/// </summary>
public interface IJobService
{
    /// <summary>
    /// Adds produced quantity to a job, together with the components consumed for it. The approver
    /// SID is kept apart from the acting user SID.
    /// </summary>
    void AppendQuantity(
        long id,
        QuantityModel appendedQuantity,
        OperatorComponentConsumptionDto[] components,
        string comment,
        string approverSid,
        DateTimeOffset timestamp,
        string userSid);

    /// <summary>
    /// Выполняет текущую технологическую операцию по заданию, либо всё задание сразу
    /// </summary>
    /// <param name="jobId"></param>
    /// <param name="timestamp">Время завершения</param>
    /// <param name="userSid">Пользователь, который инициировал действие</param>
    /// <param name="lastOperationOvertimeReasonId">Причина сверхурочного выполнения последней операции</param>
    /// <param name="splittedReasons">Причины переналадки.</param>
    /// <param name="overtimeComment">Причина сверхурочного выполнения задания</param>
    /// <param name="underproductionReasonId">Причина недовыполнения задания.</param>
    /// <param name="underproductionComment">Коммент причины недовыполнения задания.</param>
    /// <param name="reschedule">Учесть ли это задание при пересчете производственного плана.</param>
    void Complete(
        long jobId,
        DateTimeOffset timestamp,
        string userSid,
        string approverSid,
        long? lastOperationOvertimeReasonId,
        SplitReason[] splittedReasons,
        string overtimeComment,
        long? underproductionReasonId,
        string underproductionComment,
        bool reschedule);

    /// <summary>
    /// Resume undoes Suspend. The timestamp and user SID are kept for the record of the change.
    /// </summary>
    void Resume(long jobId, DateTimeOffset timestamp, string userSid);

    /// <summary>
    /// Create and Update take the same request type and return the job entity.
    /// </summary>
    Job Create(JobModificationRequest request);

    Job Update(JobModificationRequest request);

    /// <summary>
    /// Remove deletes a single job by id; SoftRemove works on a set of jobs.
    /// </summary>
    void Remove(long jobId, DateTimeOffset timestamp, string userSid);
    /// <summary>
    /// Leaves the current cycle. An overtime reason may be given; it is null when none applies.
    /// </summary>
    void ExitCycle(long jobId, DateTimeOffset timestamp, string userSid, long? overtimeReasonId);

    IQueryable<Job> Get();

    /// <summary>
    /// Jobs on the listed pieces of equipment.
    /// </summary>
    IQueryable<Job> GetByEquipmentList(long[] equipmrntIdList);

    Job Get(long id);

    /// <summary>
    /// Finds a job by the identifier it carries from an external system.
    /// </summary>
    Job GetByExternalId(string externalIdentifier);

    /// <summary>
    /// Maintenance jobs still active on the given equipment.
    /// </summary>
    IQueryable<MaintenanceJob> GetActiveMaintenance(long[] equipmentIds);

    /// <summary>
    /// Возвращает текущие активные\приостановленные задания для заданного списка рабочих центров
    /// </summary>
    /// <param name="workCenterIds"></param>
    /// <returns></returns>
    JobStateDto[] GetActiveJobs(params long[] workCenterIds);

    /// <summary>
    /// Выбор производственного задания, в котором находится оборудование.
    /// </summary>
    /// <param name="equipmentId"></param>
    /// <returns></returns>
    ProductionJob GetActiveProduction(long equipmentId);

    /// <summary>
    /// Query form of the single-equipment lookup above it, for several pieces of equipment.
    /// </summary>
    IQueryable<ProductionJob> GetActiveProduction(long[] equipmentIds);

    /// <summary>
    /// Control programs the job can use.
    /// </summary>
    ControlProgramInfo[] GetAvailableControlPrograms(long jobId);

    /// <summary>
    /// Jobs current on the equipment within the range. Note the order: endDate comes before
    /// startDate.
    /// </summary>
    IQueryable<Job> GetCurrentForEquipment(long[] equipmentIds, DateTimeOffset endDate, DateTimeOffset startDate);

    /// <summary>
    /// Возвращает текущую технологическую операцию для задания
    /// </summary>
    /// <param name="jobId"></param>
    /// <returns></returns>
    JobOperationRun GetCurrentTechnologyOperationRun(long jobId);

    /// <summary>
    /// How far the job has run past its planned time, as measured at atTime.
    /// </summary>
    TimeSpan GetJobOvertimeDuration(long jobId, DateTimeOffset atTime);

    /// <summary>
    /// Ids of jobs that can run next on the equipment inside the range.
    /// </summary>
    long[] GetNextAvailableJobIds(long equipmentId, DateTimeOffset startDate, DateTimeOffset endDate);

    IQueryable<ProductionJob> GetProduction();

    IQueryable<ProductionJob> GetProduction(long equipmentId);

    IQueryable<ProductionJob> GetProduction(long[] equipmentId);

    /// <summary>
    /// This overload takes a DateTime, while the other range parameters are DateTimeOffset.
    /// </summary>
    IQueryable<ProductionJob> GetProduction(long equipmentId, DateTime date);

    IQueryable<MaintenanceJob> GetMaintenance();

    IQueryable<MaintenanceJob> GetMaintenance(long equipmentId);

    IQueryable<MaintenanceJob> GetMaintenance(long[] equipmentIdList);

    /// <summary>
    /// Maintenance periods of several pieces of equipment inside a time window, as a table.
    /// </summary>
    IEnumerable<MaintenancePeriodDto> GetMaintenancePeriodsTable(
        IEnumerable<long> equipmentIds,
        DateTimeOffset start,
        DateTimeOffset end);

    /// <summary>
    /// Maintenance periods that started within start to end; other overloads take a list of
    /// equipment.
    /// </summary>
    IEnumerable<StartedMaintenancePeriodDto> GetRunningMaintenancePeriods(
        long equipmentId,
        DateTimeOffset start,
        DateTimeOffset end);

    IEnumerable<StartedMaintenancePeriodDto> GetRunningMaintenancePeriods(
        long[] equipmentIdList,
        DateTimeOffset start,
        DateTimeOffset end);

    /// <summary>
    /// Production periods are filtered further by production type.
    /// </summary>
    IEnumerable<StartedProductionPeriodDto> GetRunningProductionPeriods(
        long equipmentId,
        DateTimeOffset start,
        DateTimeOffset end,
        ProductionType productionType);

    IEnumerable<StartedProductionPeriodDto> GetRunningProductionPeriods(
        long[] equipmentIdList,
        DateTimeOffset start,
        DateTimeOffset end,
        ProductionType productionType);

    /// <summary>
    /// Same shape of query as the others, for innovation periods.
    /// </summary>
    IEnumerable<StartedInnovationPeriodDto> GetRunningInnovationPeriods(
        long equipmentId,
        DateTimeOffset start,
        DateTimeOffset end);

    IEnumerable<StartedInnovationPeriodDto> GetRunningInnovationPeriods(
        long[] equipmentIdList,
        DateTimeOffset start,
        DateTimeOffset end);

    /// <summary>
    /// Same shape of query as the others, for adjustment periods.
    /// </summary>
    IEnumerable<StartedAdjustmentPeriodDto> GetRunningAdjustmentPeriods(
        long equipmentId,
        DateTimeOffset start,
        DateTimeOffset end);

    IEnumerable<StartedAdjustmentPeriodDto> GetRunningAdjustmentPeriods(
        long[] equipmentId,
        DateTimeOffset start,
        DateTimeOffset end);

    /// <summary>
    /// Вычисление добычи в текущей смене для оператора.
    /// </summary>
    /// <param name="jobId">Идентификатор задания.</param>
    /// <param name="userSid">Sid оператора.</param>
    QuantityModel GetCurrentPersonalShiftQuantity(long jobId, string userSid);

    /// <summary>
    /// Tells whether the current operation has gone past its time at atTime.
    /// </summary>
    bool IsCurrentOperationOvertimed(long jobId, DateTimeOffset atTime);
    /// <summary>
    /// Tells whether the job has produced less than planned.
    /// </summary>
    bool IsJobUnderproduction(long jobId);

    /// <summary>
    /// True while maintenance runs on the equipment at the given time.
    /// </summary>
    bool IsMaintenanceInProgress(long equipmentId, DateTimeOffset time);

    /// <summary>
    /// Maintenance state of each work center as of now.
    /// </summary>
    MaintenanceInfo[] GetMaintenanceState(long[] workCenterIds, DateTimeOffset now);

    /// <summary>
    /// Перемещает задание на заданное оборудование (при этом, автоматически рассчитывает расписание)
    /// </summary>
    /// <param name="jobId">Идентификатор задания</param>
    /// <param name="equipmentId">Идентификатор рабочего центра</param>
    /// <param name="timestamp">Отметка времени перемещения</param>
    /// <param name="userSid">Пользователь, который инициировал действие</param>
    void Move(long jobId, long equipmentId, DateTimeOffset timestamp, string userSid);

    /// <summary>
    /// Переходит к следующему циклу для техоперации
    /// </summary>
    /// <param name="jobId"></param>
    /// <param name="timestamp">Время завершения</param>
    /// <param name="userSid">Пользователь, который инициировал действие</param>
    /// <param name="overtimeReasonId">Идентификатор типа причины сверхурочного выполнения цикла</param>
    void NextCycle(long jobId, DateTimeOffset timestamp, string userSid, long? overtimeReasonId);

    /// <summary>
    /// Устанавливает текущую технологическую операцию (и сбрасывает прогресс по текущей технологической операции)
    /// </summary>
    /// <param name="jobId"></param>
    /// <param name="timestamp">Время перехода на очередную техоперацию</param>
    /// <param name="userSid">Пользователь, который инициировал действие</param>
    /// <param name="overtimeReasonId">Идентификатор причины сверхурочного выполнения.</param>
    /// <returns>Новая текущая техоперация</returns>
    TechnologyOperation NextOperation(long jobId, DateTimeOffset timestamp, string userSid, long? overtimeReasonId);

    /// <summary>
    /// Reports progress of a bulk job update; updating marks whether the update is still going on.
    /// </summary>
    void NotifyJobsUpdateProgress(bool updating, int progress);

    /// <summary>
    /// The last progress reported by NotifyJobsUpdateProgress; the notification service holds it.
    /// </summary>
    [Obsolete("Use IJobNotificationService.GetJobsUpdatingProgress")]
    JobsUpdatingProgress GetJobsUpdatingProgress();

    /// <summary>
    /// Откладывает производственное задание
    /// </summary>
    /// <param name="jobId">Идентификатор задания</param>
    /// <param name="timestamp">Отметка времени перемещения</param>
    /// <param name="userSid">Пользователь, который инициировал действие</param>
    void Postpone(
        long jobId,
        DateTimeOffset timestamp,
        string userSid,
        long postponeReasonId,
        string postponeComment,
        string approverSid,
        DateTimeOffset? postponeTimestamp = null);

    /// <summary>
    /// Планирует производственное задание (выделяет интервал - фиксирует начало и окончание планового выполнения задания на выбранном рабочем центре, устанавливает статус "запланировано")
    /// </summary>
    /// <param name="jobId">Идентификатор задания</param>
    /// <param name="equipmentId">Идентификатор рабочего центра</param>
    /// <param name="start">Запланированное начало работ на рабочем центре</param>
    /// <param name="end">Запланированное окончание работ на рабочем центре</param>
    /// <param name="timestamp">Отметка времени перемещения</param>
    /// <param name="userSid">Пользователь, который инициировал действие</param>
    void Schedule(long jobId, long equipmentId, DateTimeOffset start, DateTimeOffset end, DateTimeOffset timestamp, string userSid);

    /// <summary>
    /// Планирует производственное задание на новом рабочем центре (выделяет интервал - фиксирует начало и окончание
    /// планового выполнения задания на выбранном рабочем центре, устанавливает статус "запланировано")
    /// на основе оставшегося времени выполнения из тех.операции взяв первую попавшуюся тех.опирацию с ОПВ для заданного станка		   
    /// </summary>
    /// <param name="jobId">Идентификатор задания</param>
    /// <param name="equipmentId">Идентификатор рабочего центра</param>
    /// <param name="start">Запланированное начало работ на рабочем центре</param>
    /// <param name="timestamp">Отметка времени перемещения</param>
    /// <param name="userSid">Пользователь, который инициировал действие</param>
    void ScheduleDurationFromTechnology(long jobId, long equipmentId, DateTimeOffset start, DateTimeOffset timestamp, string userSid);

    /// <summary>
    /// Handles many jobs in one call and returns the exceptions in an array instead of throwing
    /// them, so one failure does not stop the rest.
    /// </summary>
    Exception[] SoftRemove(IEnumerable<Job> jobs, string userSid, DateTimeOffset timestamp);

    /// <summary>
    /// Начало выполнения задания (если его состояние позволяет)
    /// </summary>
    /// <param name="jobId">Идентификатор задания</param>
    /// <param name="timestamp">Отметка времени запуска</param>
    /// <param name="userSid">Пользователь, который инициировал действие</param>
    void Start(
        long jobId,
        DateTimeOffset timestamp,
        string userSid,
        string approverSid,
        int? channelNumber);

    /// <summary>
    /// Команда запуска нового цикла (в рамках выполнения текущей операции). Перезапускает длительность текущей задачи
    /// без перехода к следующей технологической операции)
    /// </summary>
    /// <param name="jobId"></param>
    /// <param name="timestamp">Время запуска</param>
    /// <param name="userSid">Пользователь, который инициировал действие</param>
    /// <param name="overtimeReasonId">Идентификатор типа причины сверхурочного выполнения цикла</param>
    void StartNewCycle(long jobId, DateTimeOffset timestamp, string userSid, long? overtimeReasonId);

    /// <summary>
    /// Переводит производственное задание в состояние приостановлено
    /// </summary>
    /// <param name="jobId">Идентификатор задания</param>
    /// <param name="timestamp">Отметка времени перемещения</param>
    /// <param name="userSid">Пользователь, который инициировал действие</param>
    /// <param name="suspendReasonId">Причина приостановки</param>
    /// <param name="suspendComment">Комментарий к приостановке</param>
    void Suspend(long jobId, DateTimeOffset timestamp, string userSid, long suspendReasonId, string suspendComment = null);

    /// <summary>
    /// Снимает задание с запланированного выполнения (очищает временной интервал плана на станке, очищает ссылку на станок, приводит статус к "не запланировано")
    /// </summary>
    /// <param name="jobId">Идентификатор задания</param>
    /// <param name="timestamp">Отметка времени перемещения</param>
    /// <param name="userSid">Пользователь, который инициировал действие</param>
    void Unschedule(long jobId, DateTimeOffset timestamp, string userSid);

    /// <summary>
    /// Hides a job that was postponed.
    /// </summary>
    void HidePostponed(long jobId, DateTimeOffset timestamp, string userSid);

    /// <summary>
    /// Applies the prohibition type to the planned quantity against the accepted, undefined and
    /// rejected quantities.
    /// </summary>
    bool IsOverproduction(JobOverproductionProhibitionType prohibitionType, decimal planned, decimal accepted, decimal undefined, decimal rejected);

    /// <summary>
    /// Throws when the approver may not approve the named operation.
    /// </summary>
    void EnsureUserCanApproveOperation(string approverSid, string operation);

    /// <summary>
    /// Finds jobs by external identifier under the filter options.
    /// </summary>
    JobCompactModel[] FindByAllJobs(string externaIdentifier, FilterOptions filter);

    (DateTimeOffset start, DateTimeOffset end) GetJobsLoadPeriodHours(EquipmentStaffRole role, DateTimeOffset now);

    /// <summary>
    /// Media attached to a technology operation.
    /// </summary>
    MediaInfoDto[] GetMediaInfosForOperation(
        long technologyOperationId);

    /// <summary>
    /// Media attached to a job.
    /// </summary>
    MediaInfoDto[] GetMediaInfos(
        long jobId);

    (long jobId, string operatorName)[] GetActiveOperatorNames(long[] workCenterIds);

    /// <summary>
    /// Applies the adjustment request to a job.
    /// </summary>
    void Adjust(long jobId, JobAdjustmentRequest request);
}
