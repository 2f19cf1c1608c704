/*
 * Defines business exceptions whose messages come from resource strings. There are two
 * parameterless dashboard errors and a read-only-state error for removing a life-cycle entity.
 * That error can name the entity's current state and the states in which removal is allowed.
 */
using System.Linq;
using DORSANEX.Core.Exceptions;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX.Exceptions
{
  public class DashboardNotFoundException : BusinessException
  {
    public DashboardNotFoundException() : base(ResourceManager.GetString("dashboardNotFound")) { }
  }

  public class DashboardLoopInWidgetException : BusinessException
  {
    public DashboardLoopInWidgetException() : base(ResourceManager.GetString("dashboardLoopInWidget")) { }
  }
  
  public class LifeCycleEntityRemovingException : EntityIsInReadOnlyStateException
  {
    private readonly LifeCycleState entityLifeCycleState;
    private readonly LifeCycleState[] removingAllowedInStates;
    public override string GetMessage(string titledObjectText)
    {
      // Without any allowed states, the base read-only message is used. This guard also keeps the
      // seedless Aggregate below from running on an empty sequence, where it would throw.
      if (removingAllowedInStates == null || removingAllowedInStates.Length == 0)
        return base.GetMessage(titledObjectText);
      var curState = entityLifeCycleState.GetName();
      // Each state name is quoted and joined with ", ". For example, states named A and B give
      // "A", "B".
      var allowedStateList = removingAllowedInStates.Select(c => $"\"{c.GetName()}\"").Aggregate((result, value) => result + ", " + value);
      return ResourceManager.GetString("entityIsInStateXAndRemovingAllowedInStatesY", titledObjectText, curState, allowedStateList);
    }

    public LifeCycleEntityRemovingException(IHasLifeCycle lifeCycleEntity, params LifeCycleState[] removingAllowedInStates) : base(lifeCycleEntity)
    {
      // The state is read when the exception is built, so the message reports the state at the
      // time of the failed removal.
      entityLifeCycleState = lifeCycleEntity.LifeCycleState;
      this.removingAllowedInStates = removingAllowedInStates;
    }
    
    /// <summary>
    /// This overload leaves removingAllowedInStates null, so GetMessage falls back to the base
    /// message.
    /// </summary>
    public LifeCycleEntityRemovingException(Key objectKey, LifeCycleState[] removingAllowedInStates) : base(objectKey) { }
  }
}
