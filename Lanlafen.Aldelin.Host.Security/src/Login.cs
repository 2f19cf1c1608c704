using System;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Security
{
  /// <summary>
  /// Object that represents login information for the host.
  /// </summary>
  [HierarchyRoot]
  public abstract class Login: Entity
  {
    /// <summary>
    /// Identity provider display name.
    /// </summary>
    public abstract string ProviderName { get; }

    /// <summary>
    /// String value that represents provider specific identification.
    /// </summary>
    public abstract string ProviderKey { get; }

    /// <summary>
    /// Object key.
    /// </summary>
    [Key, Field]
    public long Id { get; private set; }

    /// <summary>
    /// Gets <see cref="User"/> instance related to this login.
    /// </summary>
    [Field]
    public User User { get; internal set; }

    /// <summary>
    /// Concrete logins supply ProviderName and ProviderKey. User is left unset here, so each
    /// subclass or caller assigns the owning user.
    /// </summary>
    protected Login() 
      : base()
    {
    }
  }
}
