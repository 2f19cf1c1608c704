/*
 * Derives export data for one equipment state record: its message events, its downtime reasons and
 * its downtime category.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IXmlExportDowntimeDataProvider
{
	XmlExportMessageEvent[] GetMessageEvents(EquipmentStateRecordModel record);

	XmlDowntimeReasonExport[] GetReasons(EquipmentStateRecordModel record);

	DowntimeCategory GetDowntimeType(EquipmentStateRecordModel record);
}
