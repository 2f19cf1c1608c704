using System;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Security
{
  /// <summary>
  /// Object that represents confirmation link for the <see cref="Contact"/>.
  /// </summary>
  [HierarchyRoot]
  [Index("Code", Unique=true)]
  public class ContactConfirmation: Entity
  {
    /// <summary>
    /// Object key.
    /// </summary>
    [Key, Field]
    public long Id { get; private set; }

    /// <summary>
    /// Gets or sets confirmable <see cref="Contact"/> instance.
    /// </summary>
    [Field, Association(OnTargetRemove = OnRemoveAction.Clear, OnOwnerRemove = OnRemoveAction.Deny)]
    public Contact Contact { get; private set; }

    /// <summary>
    /// Confirmation code.
    /// </summary>
    [Field(Length = 50, Nullable = false)]
    public string Code { get; private set; }
  
    /// <param name="code">Confirmation code.</param>
    public ContactConfirmation(string code) : base()
    {
      // Code is the only value set here; Contact keeps its private setter and starts out null.
      Code = code;
    }
  }
}
