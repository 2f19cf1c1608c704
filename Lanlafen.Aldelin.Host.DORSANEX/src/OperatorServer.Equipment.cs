using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed partial class OperatorServer
{
  /// <summary>
  /// Takes the equipment the operator works on (his operator assignments, as the equipment data
  /// service widens them) with their drivers, and passes on changes to that equipment.
  /// </summary>
  private void SubscribeToEquipment()
  {
    var workCenterIds = equipmentStaffService.GetWorkCenterIds(EquipmentStaffRole.Operator, userSid);
    equipments = new HashSet<long>(workCenterIds);

    foreach (var equipment in Query.All<Equipment>().Where(e => workCenterIds.Contains(e.Id)).Select(e => new { e.Id, e.DriverIdentifier }).ToArray())
    {
      equipmentIdsByDriverItentifier[equipment.DriverIdentifier] = equipment.Id;
    }

    subscriptions.Add(structuralUnitNotifier.Subscribe<EquipmentChangedActionDto>(EquipmentChanged));
  }
}
