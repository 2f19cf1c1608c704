using System;
using System.Security.Claims;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Security;

[HierarchyRoot]
public class UserExtension : Entity
{
    [Key]
    [Field]
    public long Id { get; private set; }

    /// <summary>
    /// Paired with User.Extension, this side stating the pair: removing the extension removes its
    /// user, and the link is cleared when the user is removed.
    /// </summary>
    [Field]
    [Association(PairTo = nameof(User.Extension), OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
    public User User { get; set; }

    /// <summary>
    /// An identity provider cannot be removed while any extension still refers to it.
    /// </summary>
    [Field]
    [Association(OnOwnerRemove = OnRemoveAction.None, OnTargetRemove = OnRemoveAction.Deny)]
    public IdentityProvider IdentityProvider { get; set; }

    [Field]
    public string UserName { get; set; }

    [Field]
    public string ExternalIdentifier { get; set; }

    [Field]
    public DateTimeOffset Created { get; set; }

    [Field]
    public DateTimeOffset LastModified { get; set; }
}
