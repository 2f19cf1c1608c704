using System;
using Lanlafen.DORSANEX.Contracts;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Модель записи состояния оборудования с его наименованием.
    /// </summary>
    public class EquipmentWithNameStateRecordModel : EquipmentStateRecordModel
    {
        /// <summary>
        /// Наименование оборудования.
        /// </summary>
        public string EquipmentName { get; }

        /// <summary>
        /// Not copied by the copy constructor or Clone, so clones lose this value.
        /// </summary>
        public string AggregateDepartmentName { get; set; }

        #region Overrides of SegmentModelBase

        /// <inheritdoc />
        public override object Clone()
        {
            return new EquipmentWithNameStateRecordModel(this);
        }

        #endregion

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="EquipmentWithNameStateRecordModel"/>.
        /// </summary>
        /// <param name="recordModel">Модель с участком времени с данными о состоянии оборудования.</param>
        /// <param name="name">Наименования оборудования.</param>
        public EquipmentWithNameStateRecordModel(EquipmentStateRecordModel recordModel, string name) : base(recordModel)
        {
            if (recordModel == null)
            {
                throw new ArgumentNullException(nameof(recordModel));
            }

            // A null name is kept as is.
            EquipmentName = name;
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="EquipmentWithNameStateRecordModel"/>.
        /// </summary>
        /// <param name="recordModel">Модель с участком времени с данными о состоянии оборудования.</param>
        public EquipmentWithNameStateRecordModel(EquipmentWithNameStateRecordModel recordModel) : base(recordModel)
        {
            if (recordModel == null)
            {
                throw new ArgumentNullException(nameof(recordModel));
            }

            EquipmentName = recordModel.EquipmentName;
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="EquipmentWithNameStateRecordModel"/>.
        /// </summary>
        /// <param name="equipmentId">Идентификатор оборудования.</param>
        /// <param name="equipmentName">Наименование оборудования.</param>
        public EquipmentWithNameStateRecordModel(long equipmentId, string equipmentName) : base(equipmentId, MachineStateType.SwitchedOff)
        {
            // New records without state data start as Off.
            EquipmentName = equipmentName;
        }

        protected EquipmentWithNameStateRecordModel()
        {


        }
    }
}
