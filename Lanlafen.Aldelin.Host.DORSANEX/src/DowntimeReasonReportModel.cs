using System;
using System.Linq;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Справочная модель причины простоя с технологическими полями типа простоя для выводв в отчет.
  /// </summary>
  public class DowntimeReasonReportModel: DowntimeReasonModel
  {
    /// <summary>
    /// Идентификатор записи о простое.
    /// </summary>
    public long EventId { get; private set; }

    /// <summary>
    /// Идентификатор типа простоя.
    /// </summary>
    public int EventTypeId { get; private set; }

    /// <summary>
    /// Наименование типа простоя.
    /// </summary>
    public string EventName { get; private set; }

    /// <summary>
    /// Дата начала.
    /// </summary>
    public DateTimeOffset EventStartDate { get; private set; }

    /// <summary>
    /// Дата окончания.
    /// </summary>
    public DateTimeOffset? EventEndDate { get; private set; }

    /// <summary>
    /// Причина простоя.
    /// </summary>
    public DowntimeStopClass StopClass { get; private set; }

    /// <summary>
    /// Модель оборудования.
    /// </summary>
    public EquipmentModel EquipmentModel { get; private set; }

    /// <summary>
    /// Причина простоя требуемое комментирование.
    /// </summary>
    public string DowntimeReasonDescription { get; private set; }

    /// <summary>
    /// Длительность по причине простоя.
    /// </summary>
    public TimeSpan ReasonDurationTime => (EndDate ?? DateTimeOffset.Now) - StartDate;

    /// <summary>
    /// Длительность простоя.
    /// </summary>
    public TimeSpan EventDurationTime => (EventEndDate ?? DateTimeOffset.Now) - EventStartDate;

    /// <summary>
    /// Конструктор класса <see cref="DowntimeReasonReportModel"/>.
    /// </summary>
    /// <param name="downtimeReason">Записи о простое и причинах простоя.</param>
    /// /// <param name="equipmentModel">Модель оборудования.</param>
    /// <param name="messageEventContext">Контекст работы с сообщениями.</param>
    public DowntimeReasonReportModel(DowntimeReason downtimeReason, EquipmentModel equipmentModel, MessageEventContext messageEventContext)
      :base(downtimeReason, null)
    {
      // DowntimeInfo and its Record must be non-null. The base constructor is given null for its
      // second argument.
      var eventRecord = downtimeReason.DowntimeInfo.Record;
      EventId = eventRecord.Id;
      EventTypeId = (int)eventRecord.Type;
      EventName = eventRecord.Type.GetName();
      EventStartDate = eventRecord.StartDate;
      EventEndDate = eventRecord.EndDate;
      StopClass = downtimeReason.DowntimeInfo.StopClass;
      EquipmentModel = equipmentModel;

      // Messages are read for the whole downtime event, not just the reason's own span. An open
      // event is read up to the current local time. Local times are used because this call takes
      // DateTime.
      var messages = messageEventContext.GetModelRecords(EquipmentModel.DriverIdentifier, eventRecord.StartDate.LocalDateTime, eventRecord.EndDate?.LocalDateTime ?? DateTime.Now, false).Select(m => m.Text);
      // Repeated message texts are kept once and joined one per line. With no messages the
      // description is an empty string.
      DowntimeReasonDescription = String.Join(Environment.NewLine, messages.Distinct());
    }
  }
}
