using System;
using System.Reactive.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using JobStatus = Lanlafen.DORSANEX.Host.Contracts.JobStatus;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Подписка
/// </summary>
public class MaintenaceSubscription : SignalRSubscription<MaintenaceSubscription.Params>
{
    /// <summary>
    /// Параметры подписки
    /// </summary>
    public class Params : SignalRSubscriptionParams
    {
        /// <summary>
        /// Идентификатор оборудования
        /// </summary>
        public long EquipmentId { get; set; }
        /// <summary>
        /// Вычисляет хэш-код объекта
        /// </summary>
        /// <returns>Хэш-код объекта</returns>
        public override int GetHashCode()
            => 136992330
               + EquipmentId.GetHashCode();
        /// <summary>
        /// Сравнивает параметры
        /// </summary>
        /// <returns>Признак равенства параметров</returns>
        public override bool Equals(object obj)
            => obj is Params p
               && EquipmentId.Equals(p.EquipmentId);
    }

    /// <summary>
    /// Dto с данными передачи о начале\завершении ТО
    /// </summary>
    public class MaintenanceState
    {
        /// <summary>
        /// Идентификатор задания
        /// </summary>
        public long JobId { get; set; }
        /// <summary>
        /// Идентификатор оборудования
        /// </summary>
        public long EquipmentId { get; set; }
        /// <summary>
        /// Идёт ли ТО
        /// </summary>
        public bool IsMaintenanceOn { get; set; }
    }

    private readonly IJobNotificationService jobNotificationService;

    private IDisposable subscription;
    /// <summary>
    /// Обработка изменения состояния ТО
    /// </summary>
    /// <param name="jobActionBaseDto">Запись о состоянии задания</param>
    private void Handle(JobActionBaseDto jobActionBaseDto)
    {
        // EquipmentId comes from the request rather than the job; the subscription filter
        // guarantees they match.
        Client.MaintenanceChanged(new MaintenanceState()
        {
            JobId = jobActionBaseDto.Job.Id,
            EquipmentId = Request.EquipmentId,
            IsMaintenanceOn = (jobActionBaseDto.Job.Status == JobStatus.Started)
        });
    }
    /// <summary>
    /// Подписка на состояние ТО по сигналу JobActionBaseDto
    /// </summary>
    public override void Subscribe()
    {
        // Only maintenance jobs of the requested equipment pass; the null-conditional checks drop
        // notifications whose Job is null before Handle reads Job.Id.
        subscription =
            jobNotificationService.Subscribe<JobActionBaseDto>(x => 
                    x.Job?.EquipmentId == Request.EquipmentId && 
                    x.Job?.JobType == OperatorEquipmentJobDtoType.Maintenance, 
                dto =>
            {
                Handle(dto);
            });
    }
    /// <inheritdoc />
    public override void Dispose()
    {
        // The null check covers Dispose being called before Subscribe ever ran.
        subscription?.Dispose();
    }

    /// <summary>
    /// Подписка на состояние ТО по сигналу JobActionBaseDto
    /// </summary>
    /// <param name="jobNotificationService"></param>
    public MaintenaceSubscription(IJobNotificationService jobNotificationService)
    {
        this.jobNotificationService = jobNotificationService;
    }
}
