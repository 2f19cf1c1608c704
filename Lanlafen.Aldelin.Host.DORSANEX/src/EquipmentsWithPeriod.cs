/*
 * Data holder pairing equipment and department id arrays with a start and end offset.
 */
using System;
using DORSANEX.Core.DO;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentsWithPeriod
{
  public long[] EquipmentIds { get; set; }
  public long[] DepartmentIds { get; set; }
  public DateTimeOffset StartDate { get; set; }
  public DateTimeOffset EndDate { get; set; }
}
