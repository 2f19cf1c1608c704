/*
 * Names a job pool and lists, by id, the equipment and equipment groups it covers.
 */
using System.Diagnostics.CodeAnalysis;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class CreateOrEditJobPoolRequest
  {
    public string Name { get; set; }
    public  long[] EquipmentIds { get; set; }
    public long[] EquipmentGroupIds { get; set; }
  }
}
