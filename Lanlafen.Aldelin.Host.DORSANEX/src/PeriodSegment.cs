using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Options;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Описание отрезка времени в периоде для построения диаграммы гистограммы
/// </summary>
public class PeriodSegment(DateTimeSegment segment, int periodNumber, bool isPreviousPeriod)
{
    /// <summary>
    /// Отрезок времени
    /// </summary>
    public DateTimeSegment Segment { get; } = segment;

    /// <summary>
    /// Номер периода
    /// </summary>
    public int PeriodNumber { get; } = periodNumber;

    /// <summary>
    /// Является ли период предыдущим
    /// </summary>
    public bool IsPreviousPeriod { get; } = isPreviousPeriod;
}
