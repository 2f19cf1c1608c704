/*
 * Supplies the downtime builder with a record's message events and its category. It reads reasons
 * through the state record service, messages through the ORM query and users through the user
 * store, which it also passes to the base provider. Message events are filtered to the record's
 * equipment driver and time span, then converted by Get.
 */
using System;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public partial class XmlExportDowntimeDataProvider : XmlExportDataProvider, IXmlExportDowntimeDataProvider
  {
    private readonly IEquipmentStateRecordService equipmentStateRecordService;
    private readonly IEquipmentDataService equipmentDataService;
    private readonly IUserStore userStore;

    public XmlExportMessageEvent[] GetMessageEvents(EquipmentStateRecordModel record)
    {
      // Messages are matched by the equipment's driver identifier, so the equipment must be
      // resolved first; unavailable equipment throws HasNoRightsForEquipment.
      if (!equipmentDataService.TryGetAvailableEquipment(record.EquipmentId, out EquipmentThinModel equipment))
        throw new HasNoRightsForEquipment(record.EquipmentId);

      // Only messages of the kinds the export's XmlMachineMessageType carries (error, accident, warning,
      // info) within the downtime interval, bounds included, are exported; an open downtime runs to now.
      return Query.All<MessageEvent>()
        .Where(m => m.DriverIdentifier == equipment.DriverIdentifier
          && m.Type >= MachineMessageType.Error && m.Type <= MachineMessageType.Info
          && m.TimeStamp >= record.StartDate
          && (record.EndDate == null || m.TimeStamp <= record.EndDate))
        .Select(e =>
          Get(e)).ToArray();
    }

    public DowntimeCategory GetDowntimeType(EquipmentStateRecordModel record)
    {
      // Only the first reason the service returns decides the category. With no reason, or a
      // reason that has no category, the enum's default value is returned.
      var downtimeReason =
        equipmentStateRecordService.GetDowntimeReasons(record.Id).FirstOrDefault();
      return downtimeReason?.Reason?.Category ?? default;
    }

    private XmlExportOperator GetUserById(long? id)
    {
      var user = id.HasValue
        ? userStore.GetUser<DorsanexUser>(id.Value)
        : null;
      return Get(user);
    }

    public XmlExportDowntimeDataProvider(IEquipmentStateRecordService equipmentStateRecordService, 
      IEquipmentDataService equipmentDataService,
      IUserStore userStore) : base(userStore)
    {
      this.equipmentStateRecordService = equipmentStateRecordService;
      this.equipmentDataService = equipmentDataService;
      this.userStore = userStore;
    }
  }
}
