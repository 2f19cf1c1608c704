using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Модель записи сигнала.
  /// </summary>
  public class SignalRecordModel
  {
    /// <summary>
    /// Идентификатор записи о сигнале.
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// Идентификатор драйвера записи.
    /// </summary>
    public Guid DriverIdentifier { get; set; }

    /// <summary>
    /// Дата сигнала.
    /// </summary>
    public DateTimeOffset Date { get; set; }

    /// <summary>
    /// Идентификатор сигнала.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Описание сигнала.
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// Конструктор класса  <see cref="SignalRecordModel"/> .
    /// </summary>
    /// <param name="record">запись записи сигнала</param>
    public SignalRecordModel(SignalRecord record)
    {
      // Copies every field from the record at construction, so later changes to the record do not
      // show up here. A null record throws here.
      Id = record.Id;
      DriverIdentifier = record.DriverIdentifier;
      Date = record.Date;
      Name = record.Name;
      Description = record.Description;
    }
  }
}
