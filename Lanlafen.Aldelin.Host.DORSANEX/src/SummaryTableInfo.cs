/*
 * Plain holder for one summary row per period: a group label, per-state figures as doubles,
 * quantities as decimals, and the period's bounds, number and previous-period flag.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class SummaryTableInfo
  {
    public string GroupPeriod { get; set; }
    public double Production { get; set; }
    public double Adjustment { get; set; }
    public double EmergencyStop { get; set; }
    public double SwitchedOn { get; set; }
    public double SwitchedOff { get; set; }
    public double Maintenance { get; set; }
    public double Innovation { get; set; }
    public double Undefined { get; set; }
    public decimal RejectedQuantity { get; set; }
    public decimal AcceptedQuantity { get; set; }
    public decimal UnknownQuantity { get; set; }
    /// <summary>
    /// DateTimeOffset keeps each bound's UTC offset alongside the time, unlike a plain DateTime.
    /// </summary>
    public DateTimeOffset StartPeriodDate { get; set; }
    public DateTimeOffset EndPeriodDate { get; set; }
    public bool IsPreviousPeriod { get; set; }
    public int PeriodNumber { get; set; }
  }
}
