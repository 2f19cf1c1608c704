/*
 * Reads, creates, updates and removes equipment modules through the ORM, handing driver
 * identifier, server and channel changes to the equipment service. Within this class, only
 * creation registers a notification with the structural unit notifier.
 */
using System;
using Microsoft.Extensions.Logging;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentModuleService(
    IEquipmentService equipmentService,
    IStructuralUnitNotifier structuralUnitNotifier)
{
    private void NotifyEquipmentModuleCreated(long Id, string name, Guid driverId)
    {
        var action = new
            EquipmentModuleCreatedActionDto(Id, name, driverId);

        structuralUnitNotifier.Register(action);
    }

    public EquipmentModuleModel Get(long moduleId)
    {
        var dbEquipment = Query.Single<EquipmentModule>(moduleId);
        return new EquipmentModuleModel(dbEquipment);
    }

    public EquipmentModuleModel Create(EquipmentModuleModel equipmentModuleModel)
    {
        // The server is looked up without a check, so a module can be created with no server. A
        // missing equipment throws.
        var server = Query.SingleOrDefault<Server>(equipmentModuleModel.ServerId);
        var equipment = Query.SingleOrDefault<Equipment>(equipmentModuleModel.EquipmentId);

        if (equipment == null)
            throw new EquipmentNotFoundException(equipmentModuleModel.EquipmentId);
        var module = new EquipmentModule(server, equipment, equipmentModuleModel.Name);
        equipmentService.SetDriverIdentifier(module, equipmentModuleModel.DriverIdentifier);

        // Registered after SetDriverIdentifier so the message carries the identifier that was just
        // set.
        NotifyEquipmentModuleCreated(module.Id, module.Name, module.DriverIdentifier);

        return new EquipmentModuleModel(module);
    }

    public EquipmentModuleModel Update(
        long moduleId,
        string name,
        Guid driverIdentifier,
        long serverId,
        int mainChannel)
    {
        var module = Query.Single<EquipmentModule>(moduleId);
        module.Name = name;
        // The name is set here, while driver identifier, server and main channel go through the
        // equipment service.
        equipmentService.Update(module, driverIdentifier, serverId, mainChannel);

        return new EquipmentModuleModel(module);
    }

    internal EquipmentModuleModel Remove(long moduleId)
    {
        var dbEquipment = Query.Single<EquipmentModule>(moduleId);
        // The model is built before removal so it keeps the module's values as they were.
        var equipmentModuleModelForReturn = new EquipmentModuleModel(dbEquipment);
        equipmentService.Remove(dbEquipment);

        return equipmentModuleModelForReturn;
    }
}
