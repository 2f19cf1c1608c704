using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [HierarchyRoot]
  [EntityType]
  public class DefectList : DORSANEXDomainObject
  {
    #region Properties
    [Field]
    public string ExternalIdentifier { get; set; }

    /// <summary>
    /// Null is rejected at the database level.
    /// </summary>
    [Field(Nullable = false)]
    public string Name { get; set; }

    [Field]
    public DateTimeOffset StartDate { get; set; }

    [Field]
    public DateTimeOffset? EndDate { get; set; }

    [Field]
    public string Comment { get; set; }

    /// <summary>
    /// Deleting the list deletes its defects; deleting a defect does not remove the list. Changes go
    /// through DORSANEXEntitySet and so respect read-only lists.
    /// </summary>
    [Association(PairTo = nameof(Defect.Owner), OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade)]
    public DORSANEXEntitySet<Defect> Defects { get; set; }
    #endregion

    #region Ctor's
    /// <summary>
    /// Internal, so only this assembly can create lists.
    /// </summary>
    internal DefectList(Session session)
      : base(session)
    {
      try
      {
        Initialize(typeof(DefectList));
      }
      catch (Exception e)
      {
        InitializationError(typeof(DefectList), e);
        throw;
      }
    }
    #endregion
  }
}
