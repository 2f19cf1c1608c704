using System;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Security
{
  /// <summary>
  /// Extension object for the <see cref="Group"/> object.
  /// </summary>
  [HierarchyRoot]
  public class GroupExtension: Entity
  {
    /// <summary>
    /// Object key.
    /// </summary>
    [Key, Field]
    public long Id { get; private set; }

    /// <summary>
    /// Gets or sets <see cref="Group"/> instance this extension refer.
    /// </summary>
    [Field, Association(PairTo = "Extension", OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
    public Group Group { get; set; }

    /// <summary>
    /// Gets or sets <see cref="IdentityProvider"/> instance this extension refer.
    /// </summary>
    [Field, Association(OnOwnerRemove = OnRemoveAction.None, OnTargetRemove = OnRemoveAction.Deny)]
    public IdentityProvider IdentityProvider { get; set; }

    /// <summary>
    /// Gets or sets group identifier.
    /// </summary>
    [Field]
    public string ExternalIdentifier { get; set; }

    /// <summary>
    /// Gets or sets group created date.
    /// </summary>
    [Field]
    public DateTimeOffset Created { get; set; }

    /// <summary>
    /// Gets or sets group last modification date and time.
    /// </summary>
    [Field]
    public DateTimeOffset LastModified { get; set; }
  
    /// <summary>
    /// All fields start unset: Group and IdentityProvider are null and the dates are
    /// default(DateTimeOffset) until the caller assigns them.
    /// </summary>
    public GroupExtension() : base()
    {
    }
  }
}
