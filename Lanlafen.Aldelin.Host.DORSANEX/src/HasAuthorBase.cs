/*
 * Abstract base for persisted domain objects that carry a required author. The author is set once
 * through the constructor, and the private setter stops code outside this class from reassigning
 * it.
 */
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Orm.Validation;


namespace Lanlafen.Aldelin.Host.DORSANEX;

public abstract class HasAuthorBase : DORSANEXDomainObject, IHasAuthor
{
  /// <summary>
  /// Entity author.
  /// </summary>
  [Orm.Field, 
   Association(OnTargetRemove = OnRemoveAction.Deny), 
   NotNullConstraint, 
   Title("title_author")]
  public User Author { get; private set; }

  protected HasAuthorBase(User author)
  {
    // Only this constructor assigns Author; the deserialization and system constructors below do
    // not set it.
    Author = author;
  }

  // Deserialization constructor
  protected HasAuthorBase(SerializationInfo info, StreamingContext context)
    : base(info, context)
  {
  }

  // System constructor
  protected HasAuthorBase(Session session, EntityState state)
    : base(session, state)
  {
  }
}
