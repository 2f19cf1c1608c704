using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Представляет модель дерева с элементами специалиста оборудования.
    /// </summary>
    public class EquipmentSpecialistTreeViewModel : EquipmentStaffTreeViewModel
    {
        /// <summary>
        /// Конструктор, создающий экземпляр класса <see cref="EquipmentSpecialistTreeViewModel"/>.
        /// </summary>
        /// <param name="equipmentStaff">Сотрудник оборудования типа <see cref="EquipmentStaffDto"/>, для которого необходимо
        /// построить модель дерева с его элементами.</param>
        public EquipmentSpecialistTreeViewModel(EquipmentStaffDto equipmentStaff) :
            base(equipmentStaff, EquipmentStaffRole.Specialist)
        {
        }
    }
}
