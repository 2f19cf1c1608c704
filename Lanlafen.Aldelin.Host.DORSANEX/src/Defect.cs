/*
 * Persistent defect entry that points to its DefectList through Owner and records an external
 * identifier, an optional time stamp, a product code and version number, a quantity and a comment.
 */
using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [HierarchyRoot]
  [EntityType]
  public class Defect : DORSANEXDomainObject
  {
    #region Properties

    [Field]
    public DefectList Owner { get; set; }

    [Field]
    public string ExternalIdentifier { get; set; }

    [Field]
    public DateTimeOffset? TimeStamp { get; set; }

    [Field]
    public string ProductCode { get; set; }

    [Field]
    public int ProductVersionNumber { get; set; }

    /// <summary>
    /// The shared DomainConstants scale and precision keep this column consistent with the other
    /// decimal fields.
    /// </summary>
    [Field(Scale = DomainConstants.DecimalScale, Precision = DomainConstants.DecimalPrecision)]
    public decimal Quantity { get; set; }

    [Field]
    public string Comment { get; set; }
    #endregion

    #region Ctor's
    /// <summary>
    /// The only constructor is private and needs a Session.
    /// </summary>
    private Defect(Session session)
      : base(session)
    {
      try
      {
        Initialize(typeof(Defect));
      }
      catch (Exception e)
      {
        InitializationError(typeof(Defect), e);
        throw;
      }
    }
    #endregion
  }
}
