using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;


namespace Lanlafen.Aldelin.Host.DORSANEX
{

    /// <summary>
    /// Модель записи состояния оборудования.
    /// </summary>
    /// <inheritdoc cref="IStateRecordModel"/>>
    public class EquipmentStateRecordModel : SegmentStateModelBase, IStateRecordModel
    {
        /// <summary>
        /// Идентификатор информации о состоянии оборудования.
        /// </summary>
        public static string EquipmentStateInfoId => "EquipmentSummaryState";
        
        /// <summary>
        /// Возвращает описание состояния для машины.
        /// </summary>
        public string Description => Type.GetName();

        /// <summary>
        /// Идентификатор оборудования.
        /// </summary>
        public long EquipmentId { get;protected set; }

        /// <summary>
        /// Тип состояния для машины <see cref="MachineStateType"/>.
        /// </summary>
        public MachineStateType Type { get; protected set; }

        #region Overrides of SegmentStateModelBase

        /// <inheritdoc />
        public override object Clone()
        {
            // Cloning goes through the copy constructor, so derived types must override Clone to
            // keep their own fields.
            return new EquipmentStateRecordModel(this);
        }

        #endregion

        /// <summary>
        /// Возвращает строковое представление объекта.
        /// </summary>
        /// <returns>Описание объекта,</returns>
        public override string ToString()
        {
            // EndDate may be null and then prints as empty.
            return $"[{EquipmentId}] {StartDate}-{EndDate} {Type.GetName()}";
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="EquipmentStateRecordModel"/>.
        /// </summary>
        /// <param name="record">Запись о состоянии оборудования.</param>
        public EquipmentStateRecordModel(EquipmentStateRecord record) : base(record.Id, record.StartDate, record.EndDate)
        {
            // The base call reads record.Id first, so a null record throws NullReferenceException
            // before this check is reached.
            if (record == null)
            {
                throw new ArgumentNullException(nameof(record));
            }

            // Requires record.Equipment to be loaded; the other constructor avoids this by taking
            // the id directly.
            EquipmentId = record.Equipment.Id;
            Type = record.Type;
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="EquipmentStateRecordModel"/>.
        /// </summary>
        /// <param name="record">Запись о состоянии оборудования.</param>
        /// <param name="equipmentId">Идентификатор оборудования.</param>
        public EquipmentStateRecordModel(EquipmentStateRecord record, long equipmentId) : base(record.Id, record.StartDate, record.EndDate)
        {
            if (record == null)
            {
                throw new ArgumentNullException(nameof(record));
            }

            EquipmentId = equipmentId;
            Type = record.Type;
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="EquipmentStateRecordModel"/>.
        /// </summary>
        /// <param name="recordModel">Модель с участком времени с данными о состоянии оборудования.</param>
        public EquipmentStateRecordModel(EquipmentStateRecordModel recordModel) : base(recordModel)
        {
            // As above, base(recordModel) runs before this check.
            if (recordModel == null)
            {
                throw new ArgumentNullException(nameof(recordModel));
            }

            EquipmentId = recordModel.EquipmentId;
            Type = recordModel.Type;
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="EquipmentStateRecordModel"/>.
        /// </summary>
        /// <param name="equipmentId">Идентификатор оборудования.</param>
        /// <param name="machineStateType">Тип состояния для машины <see cref="MachineStateType"/>.</param>
        public EquipmentStateRecordModel(long equipmentId, MachineStateType machineStateType)
        {
            // No id or dates are set; the base defaults apply.
            EquipmentId = equipmentId;
            Type = machineStateType;
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="EquipmentStateRecordModel" />.
        /// </summary>
        /// <param name="machineStateType">Тип состояния для машины <see cref="MachineStateType" />.</param>
        /// <param name="equipmentId">Идентификатор оборудования.</param>
        /// <param name="id">Идентификатор записи.</param>
        /// <param name="startDate">Дата и время начала записи о состоянии оборудования.</param>
        /// <param name="endDate">Дата и время окончания записи о состоянии оборудования, если не задано - текущее время.</param>
        public EquipmentStateRecordModel(long id,
                                         long equipmentId,
                                         MachineStateType machineStateType,
                                         DateTimeOffset startDate,
                                         DateTimeOffset? endDate = default)
            : base(id, startDate, endDate)
        {
            EquipmentId = equipmentId;
            Type = machineStateType;
        }

        /// <summary>
        /// Needed by derived types that fill their fields themselves.
        /// </summary>
        protected EquipmentStateRecordModel()
        {


        }
    }
}
