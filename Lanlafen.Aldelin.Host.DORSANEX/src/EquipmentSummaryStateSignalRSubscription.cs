using System;
using System.Reactive.Linq;
using DORSANEX.Adapter.Contracts;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Подписка на изменение сводного состояния оборудования по сигналу EquipmentStateRecordModel
/// </summary>
public class EquipmentSummaryStateSignalRSubscription : SignalRSubscription<EquipmentSummaryStateSignalRSubscription.Params>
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
    /// Dto состоящяя (Id оборудования, Тип состояния)
    /// </summary>
    public class EquipmentSummaryState
    {
        /// <summary>
        /// Идентификатор оборудования
        /// </summary>
        public long EquipmentId { get; set; }
        /// <summary>
        /// Тип состояния оборудования
        /// </summary>
        public MachineStateType Type { get; set; }
    }

    private readonly IEventSource generalEventSource;
    
    private IDisposable subscription;
    /// <summary>
    /// Обработка изменения состояния
    /// </summary>
    /// <param name="equipmentStateRecordModel">Запись о состоянии оборудования</param>
    private void HandleEquipmentSummaryStateChanged(EquipmentStateRecordModel equipmentStateRecordModel)
    {
        // Only the current, still open state is pushed; a record with an end date describes a
        // finished state and would show clients a stale type.
        if (equipmentStateRecordModel == null || equipmentStateRecordModel.EndDate.HasValue) //Когда последнее состояние было завершено, то данные нас не интересуют
            return;

        // Clients receive just the equipment id and state type, not the whole record.
        Client.EquipmentSummaryStateChanged(new EquipmentSummaryState
        {
            EquipmentId = equipmentStateRecordModel.EquipmentId,
            Type = equipmentStateRecordModel.Type,
        });
    }
    /// <summary>
    /// Подписка на сигнал EquipmentStateRecordModel
    /// </summary>
    public override void Subscribe()
    {
        // The filter keeps only records for the equipment in the request, so each subscription
        // instance serves one equipment.
        subscription =
            generalEventSource.EventsOf<EquipmentStateRecordModel>()
                .Where(x => x.EquipmentId == Request.EquipmentId)
                .Subscribe(HandleEquipmentSummaryStateChanged);
    }
    /// <inheritdoc />
    public override void Dispose()
    {
        // The null check covers Dispose being called before Subscribe ever ran.
        subscription?.Dispose();
    }

    /// <summary>
    /// Подписка на изменение сводного состояния по сигналу EquipmentStateRecordModel
    /// </summary>
    /// <param name="generalEventSource"></param>
    public EquipmentSummaryStateSignalRSubscription(IEventSource generalEventSource)
    {
        this.generalEventSource = generalEventSource;
    }
}
