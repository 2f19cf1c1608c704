namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Модель состояния с информацией об оборудовании.
/// </summary>
public class MachineStateEventModelWithEquipment : MachineStateEventModel
{
    /// <summary>
    /// Идентификатор оборудования.
    /// </summary>
    public long EquipmentId { get; set; }

    /// <summary>
    /// Название оборудования.
    /// </summary>
    public string EquipmentName { get; private set; }

    /// <summary>
    /// Инвентарный номер оборудования.
    /// </summary>
    public string EquipmentInventoryNumber { get; private set; }

    /// <summary>
    /// Конструктор модели состояния с информацией об оборудовании.
    /// </summary>
    /// <param name="model">Модель состояния.</param>
    /// <param name="equipmentId">Идентификатор оборудования.</param>
    /// <param name="equipmentName">Название оборудования.</param>
    /// <param name="equipmentInventoryNumber">Инвентарный номер оборудования.</param>
    public MachineStateEventModelWithEquipment(MachineStateEventModel model, long equipmentId, string equipmentName, string equipmentInventoryNumber) : base(model)
    {
        // The base constructor copies the state fields from model; only the equipment details are
        // set here, and EquipmentName and EquipmentInventoryNumber cannot change after
        // construction.
        EquipmentId = equipmentId;
        EquipmentName = equipmentName;
        EquipmentInventoryNumber = equipmentInventoryNumber;
    }
}
