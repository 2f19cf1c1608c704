/*
 * Node for one equipment that keeps its id twice, as EquipmentId and as OwnerId, together with
 * server details and the driver identifier.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentTreeViewModel : BaseEnterpriseTreeViewModel
{
    public long EquipmentId { get; set; }

    public long OwnerId { get; set; }

    public long ServerId { get; set; }

    public string ServerName { get; set; }

    public Guid DriverIdentifier { get; set; }

    // Constructors
    public EquipmentTreeViewModel(Equipment equipment)
        : base(equipment.Id, equipment.Name, ElementTypesOfEnterprise.Equipment)
    {
        EquipmentId = equipment.Id;
        OwnerId = equipment.Id;
        // Without a server, ServerId stays 0 and ServerName stays null.
        if (equipment.Server != null)
        {
            ServerId = equipment.Server.Id;
            ServerName = equipment.Server.Name;
        }
        DriverIdentifier = equipment.DriverIdentifier;
    }
}
