/*
 * A concrete stored module that only passes server, equipment and name on to its base.
 */
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [HierarchyRoot]
  public class EquipmentModule : EquipmentModuleBase
  {
    public EquipmentModule(Server server, Equipment equipment, string name) : base(equipment, server, name)
    {
    }
  }
}
