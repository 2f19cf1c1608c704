/*
 * A master's registration on one equipment item, with the master's identity, department, operator
 * names and a pending-confirmation flag. Every member is required, so an object initializer must
 * set all of them.
 */
using System;
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class MasterEquipmentRegistrationDto
{
  public required long RegistrationId { get; set; }
  public required DateTimeOffset RegistrationStart { get; set; }
  public required long EquipmentId { get; set; }
  public required string EquipmentName { get; set; }
  public required long MasterId { get; set; }
  public required string MasterSid { get; set; }
  public required string MasterDisplayName { get; set; }
  public required string DepartmentName { get; set; }
  public required IEnumerable<string> Operators { get; set; }
  public required bool PendingConfirmation { get; set; }
}
