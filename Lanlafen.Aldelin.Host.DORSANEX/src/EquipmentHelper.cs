/*
 * Static lookups of Equipment by driver identifier. GetEquipment returns the first match or null,
 * and GetEquipments returns all matches as an array, which is empty when nothing matches.
 */
using System;
using System.Linq;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentHelper
{
  public static Equipment? GetEquipment(Guid driverIdentifier) =>
    Query.All<Equipment>().FirstOrDefault(e => e.DriverIdentifier == driverIdentifier);

  public static Equipment[] GetEquipments(Guid driverIdentifier) =>
    Query.All<Equipment>().Where(e => e.DriverIdentifier == driverIdentifier).ToArray();
}
