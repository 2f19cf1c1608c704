/*
 * Builds the XML export root for one downtime. It loads the state record by id and looks up the
 * record's equipment, throwing when that equipment is not available. It then gathers messages,
 * reasons and category from the data provider and finds the production job covering the downtime,
 * which fills the external order reference. A missing record yields the shared empty root rather
 * than an error.
 */
using System;
using System.Linq;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Построитель простоев в xml-представление
  /// </summary>
  public class XmlDowntimeExportBuilder : IDowntimeExportBuilder
  {
    private readonly IXmlExportDowntimeDataProvider dataProvider;
    private readonly IEquipmentStateRecordService equipmentStateRecordService;
    private readonly IEquipmentDataService equipmentDataService;

    public XmlDowntimeExportRoot Build(DowntimeExportRequest request)
    {
      var downtimeRecord =
        equipmentStateRecordService.Get(request.EquipmentStateRecordId);
      // A record that no longer exists gives XmlDowntimeExportRoot.Empty, whose Downtime is null.
      if (downtimeRecord == null)
        return XmlDowntimeExportRoot.Empty;
      // Unavailable equipment throws HasNoRightsForEquipment instead of exporting without a name.
      if (!equipmentDataService.TryGetAvailableEquipment(
        downtimeRecord.EquipmentId, out EquipmentThinModel equipment))
        throw new HasNoRightsForEquipment(downtimeRecord.EquipmentId);

      var messages = dataProvider.GetMessageEvents(downtimeRecord);
      var reasons = dataProvider.GetReasons(downtimeRecord);
      // One timestamp serves as the end of an open downtime everywhere below, so the end time, the
      // duration and the job search agree.
      var now = DateTimeOffset.Now;
      var downtimeEnd = (downtimeRecord.EndDate ?? now).DateTime;
      // Picks a job that was running across the whole downtime: started at or before its start and
      // not ended before its end. An open record is treated as ending now.
      var productionJob = Query.All<ProductionJob>()
        .FirstOrDefault(j => j.Equipment.Id == downtimeRecord.EquipmentId
          && j.ActualStart != null
          && j.ActualStart <= downtimeRecord.StartDate
          && (j.ActualEnd == null
            || (j.ActualEnd != null && j.ActualEnd.Value >= downtimeEnd)));
      var downtimeType = dataProvider.GetDowntimeType(downtimeRecord);
      var downtime = new XmlDowntimeExport
      {
        Equipment = equipment.Name,
        StartTime = downtimeRecord.StartDate,
        
        EndTime = downtimeRecord.EndDate ?? now,
        Duration = (downtimeRecord.EndDate ?? now) - downtimeRecord.StartDate,

        Messages = messages,
        Reasons = reasons,
        DowntimeType = downtimeType,
        ExternalOrderReference = productionJob?.Name
      };
      return new XmlDowntimeExportRoot
      {
        Downtime = downtime
      };
    }
    public XmlDowntimeExportBuilder(IXmlExportDowntimeDataProvider dataProvider, 
      IEquipmentStateRecordService equipmentStateRecordService,
      IEquipmentDataService equipmentDataService)
    {
      this.dataProvider = dataProvider;
      this.equipmentStateRecordService = equipmentStateRecordService;
      this.equipmentDataService = equipmentDataService;
    }
  }
}
