/*
 * One employee's shift on one equipment item, with names for display. Start is always set, while
 * End may be null.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[JsonExcludeTypeInfo]
public class PersonalShiftDto
{
  public long Id { get; set; }
  public long EquipmentId { get; set; }
  public string EquipmentName { get; set; }
  public long EmployeeId { get; set; }
  public string EmployeeSid { get; set; }
  public string EmployeeName { get; set; }
  public DateTimeOffset Start { get; set; }
  public DateTimeOffset? End { get; set; }
}
