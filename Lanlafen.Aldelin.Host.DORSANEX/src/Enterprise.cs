/*
 * Defines the top structural unit of the hierarchy: an enterprise with no parent whose children
 * are its sites, plus user groups and an open-to-all flag. Removing an enterprise cascades to its
 * sites; removing a group only clears the link.
 */
using System.Collections.Generic;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Предприятие.
  /// </summary>
  [HierarchyRoot]
  public class Enterprise : StructuralUnit, IAvailableToTheGroupStructuralUnit
  {
    #region Properties

    /// <summary>
    /// Цеха.
    /// </summary>
    [Field]
    [Association(PairTo = nameof(Site.Enterprise), OnOwnerRemove = OnRemoveAction.Cascade,
      OnTargetRemove = OnRemoveAction.Clear)]
    public EntitySet<Site> Sites { get; private set; }

    /// <summary>
    /// Группы пользователей.
    /// </summary>
    [Field]
    [Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Clear)]
    public EntitySet<Group> Groups { get; set; }

    /// <summary>
    /// Доступен ли объекту всем.
    /// </summary>
    [Field]
    public bool AvailableToAll { get; set; }

    #endregion

    #region IStructuralUnit members

    /// <inheritdoc />
    public override IStructuralUnit ParentUnit {
      get { return null; }
    }

    /// <inheritdoc />
    public override IEnumerable<IStructuralUnit> ChildUnits {
      // Returns the Sites set itself, so children change along with it.
      get { return Sites; }
    }

    /// <inheritdoc />
    public override bool IsChildOf(IStructuralUnit owner)
    {
      // Walks up the parent chain comparing each ancestor to owner by reference; as ParentUnit
      // here returns null, the loop exits at once and the result is false.
      IStructuralUnit myOwner = this;

      while (myOwner.ParentUnit!=null) {
        if (myOwner.ParentUnit==owner)
          return true;
        myOwner = myOwner.ParentUnit;
      }

      return false;
    }

    #endregion

    #region Construction

    /// <summary>
    /// Конструктор.
    /// </summary>
    /// <param name="name">Имя.</param>
    public Enterprise(string name)
    {
      Name = name;
      // New enterprises start open to everyone.
      AvailableToAll = true;
    }

    #endregion
  }
}
