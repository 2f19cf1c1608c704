using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Информация для отчета Производительности обслуживания.
  /// </summary>
  public class EquipmentProductiveMaintenanceInfo
  {
    /// <summary>
    /// Уникальный идентификатор UI.
    /// </summary>
    public string Id => $"{Equipment.Id}_{Device.Identifier}";

    /// <summary>
    /// Наименование оборудования с наименование драйвера.
    /// </summary>
    public string Name => Equipment.Name + " (" + Device.Name + ")";

    /// <summary>
    /// Оборудование.
    /// </summary>
    public EquipmentModel Equipment { get;  set; }

    /// <summary>
    /// Драйвер оборудования.
    /// </summary>
    public DeviceModel Device { get; }
    
    /// <summary>
    /// Время обработки,
    /// ч:мм:cc.
    /// </summary>
    public TimeSpan ProductionTime { get; set; }

    /// <summary>
    /// Время наладки,
    /// ч:мм:cc.
    /// </summary>
    public TimeSpan AdjustmentTime { get; set; }

    /// <summary>
    /// Время аварийного простоя,
    /// ч:мм:cc.
    /// </summary>
    public TimeSpan EmergencyStopTime { get; set; }

    /// <summary>
    /// Время включенного состояния,
    /// ч:мм:cc.
    /// </summary>
    public TimeSpan SwitchedOnTime { get; set; }

    /// <summary>
    /// Время выключенного состояния,
    /// ч:мм:cc.
    /// </summary>
    public TimeSpan SwitchedOffTime { get; set; }

    /// <summary>
    /// Время обслуживания,
    /// ч:мм:cc.
    /// </summary>
    public TimeSpan MaintenanceTime { get; set; }

    /// <summary>
    /// Количество УП успешно выполнивших УП,
    /// шт.
    /// </summary>
    public int SuccessCompletedNCCount { get; set; }

    /// <summary>
    /// Список причин и времени простоя по запланированным параметрам,
    /// время.
    /// </summary>
    public string TimeAndReasonsScheduledDowntime { get; set; }

    /// <summary>
    /// Список причин и времени простоя по незапланиврованным параметрам,
    /// время.
    /// </summary>
    public string TimeAndReasonsUnscheduledDowntime { get; set; }

    /// <summary>
    /// Список причин и времени простоя по неопределенным параметрам,
    /// время.
    /// </summary>
    public string TimeAndReasonsUndefinedDowntime { get; set; }

    /// <summary>
    /// Список сообщений о станке.
    /// </summary>
    public string EquipmentMessages { get; set; }

    ///<inheritdoc cref="EquipmentProductiveMaintenanceInfo"/>
    public EquipmentProductiveMaintenanceInfo(EquipmentModel equipment, DeviceModel device)
    {
      // Id and Name dereference both Equipment and Device, so a null for either makes those
      // properties throw when read.
      Equipment = equipment;
      // Device is fixed here, while Equipment can be replaced later. Replacing it changes Id and
      // Name.
      Device = device;
    }
  }
}
