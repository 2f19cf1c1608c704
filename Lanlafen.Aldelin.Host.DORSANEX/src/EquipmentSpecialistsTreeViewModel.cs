using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Представляет модель дерева с элементами для "Специалистов" оборудования.
    /// </summary>
    public class EquipmentSpecialistsTreeViewModel : EquipmentStaffsTreeViewModel
    {
        /// <inheritdoc />
        public new EquipmentStaffRole StaffType
        {
            // Hides the base StaffType with a fixed role, so the Specialist value is returned only
            // when accessed through this type; a base-typed reference reads the base member.
            get { return EquipmentStaffRole.Specialist; }
        }

        /// <summary>
        /// Конструктор, создающий экземпляр класса <see cref="EquipmentSpecialistsTreeViewModel"/>.
        /// </summary>
        /// <param name="equipment">Оборудование типа <see cref="Equipment"/>, для которого строится дерево с элементами для "Специалистов".</param>
        public EquipmentSpecialistsTreeViewModel(Equipment equipment) :
            base(
                equipment,
                $"equipmentSpecialists{equipment.Id}",
                ResourceManager.GetString("Specialists"),
                ElementTypesOfEnterprise.EquipmentSpecialists)
        {
        }
    }
}
