using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Представляет модель дерева с элементами специалиста оборудования для клиентского слоя.
    /// </summary>
    public class EquipmentSpecialistTreeViewModelStatic : EquipmentSpecialistTreeViewModel
    {
        /// <summary>
        /// Конструктор, создающий экземпляр класса <see cref="EquipmentSpecialistTreeViewModelStatic"/>.
        /// </summary>
        /// <param name="equipmentStaff">Сотрудник оборудования типа <see cref="EquipmentStaffDto"/>, для которого необходимо
        /// построить модель дерева с его элементами.</param>
        public EquipmentSpecialistTreeViewModelStatic(EquipmentStaffDto equipmentStaff) :
            base(equipmentStaff)
        {
        }
    }
}
