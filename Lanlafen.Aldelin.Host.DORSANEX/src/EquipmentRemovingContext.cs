/*
 * Holds the identifiers of one piece of equipment and of a driver, both settable after
 * construction.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class EquipmentRemovingContext
  {

    public long EquipmentId { get; set; }
    public Guid DriverIdentifier { get; set; }


    public EquipmentRemovingContext(long equipmentId, Guid driverIdentifier)
    {
      EquipmentId = equipmentId;
      DriverIdentifier = driverIdentifier;
    }
  }
}
