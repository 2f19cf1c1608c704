using System;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Security
{
  /// <summary>
  /// Identity provider object.
  /// </summary>
  [HierarchyRoot]
  [Index("Name", Unique = true)]
  public class IdentityProvider : Entity
  {
    /// <summary>
    /// Object key.
    /// </summary>
    [Key, Field]
    public long Id { get; private set; }

    /// <summary>
    /// Gets or sets provider name (display in the UI).
    /// </summary>
    [Field]
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets identifier associated with specified provider instance.
    /// </summary>
    [Field]
    public string Identifier { get; set; }

    /// <summary>
    /// Gets or sets provider token.
    /// </summary>
    [Field]
    public string TokenGuid { get; set; }

    /// <summary>
    /// Gets or sets provider token issue date.
    /// </summary>
    [Field]
    public DateTimeOffset? TokenIssueDate { get; set; }
  
    /// <summary>
    /// Name carries a unique index, so two providers with the same name cannot both be saved.
    /// </summary>
    public IdentityProvider() : base()
    {
    }
  }
}
