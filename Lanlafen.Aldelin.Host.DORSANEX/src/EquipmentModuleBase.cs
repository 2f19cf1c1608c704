/*
 * Base for a named module that belongs to one piece of equipment and is kept in a server's setting
 * storage. The unique index stops two modules of the same equipment from sharing a name.
 */
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [Index("Equipment", "Name", Unique = true)]
  public abstract class EquipmentModuleBase : SettingEventStorageBase, IEquipmentModuleBase
  {
    [Field]
    public Equipment Equipment { get; private set; }

    public override IStructuralUnit ParentUnit => throw new System.NotImplementedException();

    public override System.Collections.Generic.IEnumerable<IStructuralUnit> ChildUnits => throw new System.NotImplementedException();

    public override bool IsChildOf(IStructuralUnit unit)
    {
      throw new System.NotImplementedException();
    }

    /// <summary>
    /// Internal, so only this assembly can derive from it. The server goes to the storage base
    /// before equipment and name are recorded.
    /// </summary>
    internal EquipmentModuleBase(Equipment equipment, Server server, string name) : base(server)
    {
      this.Equipment = equipment;
      Name = name;
    }
  }
}
