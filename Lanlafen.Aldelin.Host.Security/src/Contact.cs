using System;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Security
{
  /// <summary>
  /// Entry (contact) that can be used to contact with user.
  /// </summary>
  [HierarchyRoot]
  public class Contact: Entity
  {
    /// <summary>
    /// Object key.
    /// </summary>
    [Key, Field]
    public long Id { get; private set; }

    /// <summary>
    /// <see cref="ContactType"/> value for the current instance.
    /// </summary>
    [Field]
    public ContactType Type { get; internal set; }
    
    /// <summary>
    /// Gets or sets the <see cref="Contact"/> name (display in the UI).
    /// </summary>
    [Field]
    public string Name { get; internal set; }

    /// <summary>
    /// Gets or sets primary value of the <see cref="Contact"/>.
    /// </summary>
    [Field]
    public string Value { get; internal set; }

    /// <summary>
    /// Parent identity <see cref="User"/> instance.
    /// </summary>
    [Field]
    public User User { get; private set; }
  
    /// <param name="user">Parent identity <see cref="User"/> instance.</param>
    /// <param name="contactType"><see cref="Contact"/> type.</param>
    public Contact(User user, ContactType contactType) : base()
    {
      // Name and Value are left unset, so a new contact holds null in both until internal code
      // assigns them.
      Type  = contactType;
      
      // User has a private setter, so the constructor is the only place the parent user is
      // assigned.
      User = user;
    }
  }
}
