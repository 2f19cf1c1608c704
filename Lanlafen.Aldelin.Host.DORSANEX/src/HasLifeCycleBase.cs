/*
 * Base for persisted entities that have a life-cycle state and an active date range. IsReadOnly
 * reads the state to decide whether SetActivityPeriod may change the range. IsActive combines the
 * state with the range to say whether the entity applies at a given moment. New entities start as
 * New, active from today's midnight for fifty years.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX.Exceptions;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Orm.Validation;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Base entity that has LifeCycle
/// </summary>
public abstract class HasLifeCycleBase : HasAuthorBase, IHasLifeCycle
{
  /// <summary>
  /// Current life cycle state of entity
  /// </summary>
  [Orm.Field, IgnoreReadOnly, Title("title_lifeCycleState")]
  public LifeCycleState LifeCycleState { get; set; }

  /// <summary>
  /// Entity actions begin datetime
  /// </summary>
  [Orm.Field, Title("title_activeFrom")]
  public DateTimeOffset ActiveFrom { get; private set; }

  /// <summary>
  /// Entity actions end datetime
  /// </summary>
  [Orm.Field, Title("title_activeTo")]
  public DateTimeOffset ActiveTo { get; private set; }

  /// <summary>
  /// User that was applied the last transition in Life Cycle 
  /// </summary>
  [Orm.Field,
   Association(OnTargetRemove = OnRemoveAction.Deny),
   NotNullConstraint, IgnoreReadOnly, Title("title_stateChangeAuthor")]
  public User StateChangeAuthor { get; set; }

  /// <summary>
  /// Set active period
  /// </summary>
  /// <param name="activeFrom">Active from</param>
  /// <param name="activeTo">Active to</param>
  public void SetActivityPeriod(DateTimeOffset activeFrom, DateTimeOffset activeTo)
  {
    // Equal bounds are accepted, giving a single-instant period; this argument check runs before
    // the state check.
    if (activeFrom > activeTo)
    {
      throw new ArgumentException("ActiveFrom should be less or equal than ActiveTo");
    }

    if (IsReadOnly)
    {
      throw new InvalidOperationException(
        $"Cannot change active period in {LifeCycleState} state.");
    }

    ActiveFrom = activeFrom;
    ActiveTo = activeTo;
  }

  /// <summary>
  /// The when guard covers both Obsolete and Invalid, so they are editable while IsRemoving is
  /// true; PendingValid and Valid are always locked, and any other state, such as New or Changing,
  /// is editable.
  /// </summary>
  public bool IsReadOnly => LifeCycleState switch
  {
    LifeCycleState.Obsolete or LifeCycleState.Invalid when !IsRemoving => true,
    LifeCycleState.PendingValid or LifeCycleState.Valid => true,
    _ => false,
  };

  /// <summary>
  /// Both bounds are inclusive: if ActiveTo is noon, a context of exactly noon still counts as
  /// active.
  /// </summary>
  public bool IsActive(DateTimeOffset dateTimeContext)
  {
    if (LifeCycleState != LifeCycleState.Valid)
    {
      return false;
    }

    if (ActiveFrom > dateTimeContext)
    {
      return false;
    }

    if (ActiveTo < dateTimeContext)
    {
      return false;
    }

    return true;
  }

  public global::DORSANEX.Core.Exceptions.BusinessException GetRemovingException()
  {
    return new LifeCycleEntityRemovingException(
      this,
      LifeCycleState.New, LifeCycleState.Invalid, LifeCycleState.Changing,
      LifeCycleState.Obsolete);
  }

  protected HasLifeCycleBase(User author)
    : base(author)
  {
    LifeCycleState = LifeCycleState.New;
    // Date yields midnight of the current local day, which is converted back to a DateTimeOffset.
    ActiveFrom = DateTimeOffset.Now.Date;
    ActiveTo = ActiveFrom.AddYears(50);
    StateChangeAuthor = author;
  }

  /// <summary>
  /// Here the state-change user also becomes Author, and the range is stored without the ordering
  /// check that SetActivityPeriod applies.
  /// </summary>
  protected HasLifeCycleBase(LifeCycleState state, DateTimeOffset activeFrom,
                             DateTimeOffset activeTo, User stateChangeAuthor)
    : base(stateChangeAuthor)
  {
    LifeCycleState = state;
    ActiveFrom = activeFrom;
    ActiveTo = activeTo;
    StateChangeAuthor = stateChangeAuthor;
  }

  // Deserialization constructor

  protected HasLifeCycleBase(SerializationInfo info, StreamingContext context)
    : base(info, context)
  {
  }

  // System constructor

  protected HasLifeCycleBase(Session session, EntityState state)
    : base(session, state)
  {
  }
}
