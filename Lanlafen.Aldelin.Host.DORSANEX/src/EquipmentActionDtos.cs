/*
 * Defines the messages sent when equipment or equipment modules are created, changed, migrated or
 * removed. Each concrete class only sets a message name through MessageName and forwards id, name
 * and driver identifier to a shared abstract base. A module message therefore carries the module's
 * own id and name in the same fields.
 */
#region using directive

using System;

#endregion

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Holds the three values that every equipment and module message shares. The public setters
    /// let them be changed after construction.
    /// </summary>
    public abstract class EquipmentActionDto : IStructuralUnitActionDto
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public Guid DriverIdentifier { get; set; }

        protected EquipmentActionDto(long equipmentId, string equipmentName, Guid driverIdentifier)
        {
            Id = equipmentId;
            Name = equipmentName;
            DriverIdentifier = driverIdentifier;
        }
    }

    [MessageName("equipmentCreated")]
    public class EquipmentCreatedActionDto : EquipmentActionDto
    {
        /// <summary>
        /// Copies the id, name and driver identifier of the thin equipment model, which must not be
        /// null.
        /// </summary>
        public EquipmentCreatedActionDto(EquipmentThinModel equipment) : base(equipment.Id, equipment.Name, equipment.DriverIdentifier)
        {
        }
    }

    [MessageName("equipmentChanged")]
    public class EquipmentChangedActionDto : EquipmentActionDto
    {
        public EquipmentChangedActionDto(EquipmentThinModel equipment) : base(equipment.Id, equipment.Name, equipment.DriverIdentifier)
        {
        }

        /// <summary>
        /// Builds the message from separate values when no thin model is at hand.
        /// </summary>
        public EquipmentChangedActionDto(long equipmentId, string equipmentName, Guid driverIdentifier) : base(equipmentId, equipmentName, driverIdentifier)
        {
        }
    }

    [MessageName("equipmentMigrated")]
    public class EquipmentMigratedActionDto : EquipmentActionDto
    {
        public EquipmentMigratedActionDto(long equipmentId, string equipmentName, Guid driverIdentifier) : base(equipmentId, equipmentName, driverIdentifier)
        {
        }
    }

    [MessageName("equipmentRemoved")]
    public class EquipmentRemovedActionDto : EquipmentActionDto
    {
        public EquipmentRemovedActionDto(long equipmentId, string equipmentName, Guid driverIdentifier) : base(equipmentId, equipmentName, driverIdentifier)
        {
        }
    }

    /// <summary>
    /// Module messages reuse the equipment base and differ from equipment messages only by message
    /// name.
    /// </summary>
    [MessageName("equipmentModuleCreated")]
    public class EquipmentModuleCreatedActionDto : EquipmentActionDto
    {
        public EquipmentModuleCreatedActionDto(long Id, string name, Guid driverId) : base(Id, name, driverId)
        {
        }
    }

    [MessageName("equipmentModuleChanged")]
    public class EquipmentModuleChangedActionDto : EquipmentActionDto
    {
        public EquipmentModuleChangedActionDto(long Id, string name, Guid driverId) : base(Id, name, driverId)
        {
        }
    }

    [MessageName("equipmentModuleRemoved")]
    public class EquipmentModuleRemovedActionDto : EquipmentActionDto
    {
        public EquipmentModuleRemovedActionDto(long Id, string name, Guid driverId) : base(Id, name, driverId)
        {
        }
    }
}
