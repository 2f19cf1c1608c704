/*
 * Extends a machine state event with the id, name and inventory number of a piece of equipment,
 * built from an existing event model plus those three values.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class MachineStateEventModelWithEquipment : MachineStateEventModel
{
    #region Properties

    public long EquipmentId { get; set; }

    public string EquipmentName { get; set; }

    public string EquipmentInventoryNumber { get; set; }

    #endregion

    /// <summary>
    /// Reads the identity, timing and type from the given model and passes them to the base
    /// constructor. The source model is not kept, so later changes to it do not reach this
    /// instance.
    /// </summary>
    public MachineStateEventModelWithEquipment(MachineStateEventModel model, long equipmentId, string equipmentName, string equipmentInventoryNumber)
        : base(model.Id, model.DriverIdentifier, model.DriverStateIdentifier, model.Number, model.StartDate, model.EndDate, model.Type)
    {
        EquipmentId = equipmentId;
        EquipmentName = equipmentName;
        EquipmentInventoryNumber = equipmentInventoryNumber;
    }
}
