using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Регистрация мастера в смене
  /// </summary>
  [HierarchyRoot]
  [Index(nameof(Master), nameof(Equipment), nameof(End))]
  [EntityType]
  public class MasterRegistration : DORSANEXDomainObject
  {
    /// <summary>
    /// Мастер в смене
    /// </summary>
    [Field]
    [Association(OnTargetRemove = OnRemoveAction.Cascade)]
    public DorsanexUser Master { get; set; }
    
    /// <summary>
    /// Кем назначен
    /// </summary>
    [Field]
    [Association(OnTargetRemove = OnRemoveAction.Cascade)]
    public DorsanexUser AssignedBy { get; set; }
    
    /// <summary>
    /// Кем снят
    /// </summary>
    [Field]
    [Association(OnTargetRemove = OnRemoveAction.Cascade)]
    public DorsanexUser UnassignedBy { get; private set; }

    /// <summary>
    /// Рабочий центр на котором назначен
    /// </summary>
    [Field]
    [Association(OnTargetRemove = OnRemoveAction.Clear)]
    public Equipment Equipment { get; set; }
    
    /// <summary>
    /// Время, когда мастера назначили
    /// </summary>
    [Field]
    public DateTimeOffset Start { get; set; }

    /// <summary>
    /// Время, когда мастера сняли
    /// </summary>
    [Field]
    public DateTimeOffset? End { get; private set; }

    /// <summary>
    /// End stays null, so a new registration is open until Close is called.
    /// </summary>
    public MasterRegistration(DorsanexUser master, DorsanexUser assignedBy, Equipment equipment, DateTimeOffset timestamp)
    {
      Master = master;
      AssignedBy = assignedBy;
      Equipment = equipment;
      Start = timestamp;
    }

    /// <summary>
    /// Закрывает интервал назначения мастера
    /// </summary>
    public void Close(DorsanexUser closeByUser, DateTimeOffset timestamp)
    {
      // A registration closes only once; a second call throws instead of overwriting who removed
      // the master and when.
      if (End.HasValue)
        throw new InvalidOperationException($"Master registration ({Id}) is already closed");
      UnassignedBy = closeByUser;
      // End is not compared with Start, so an end earlier than the start is stored as given.
      End = timestamp;
    }
  }
}
