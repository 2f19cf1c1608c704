/*
 * Changes an entity's life-cycle state after two optional guards, then records the current user as
 * the change author. SetLifeCycleState first asks the injected validator whether the change is
 * allowed, then checks the target against the transition service's table. Either guard may throw,
 * and both run before any field is written, so a rejected change leaves the entity untouched.
 */
using DORSANEX.Core.Security;
using System;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class LifeCycleService<T> : ILifeCycleService<T>
    where T : IHasLifeCycle
{
    private readonly ILifeCycleTransitionService transitionService;
    private readonly ILifeCycleStateChangeValidator<T> stateChangeValidator;
    private readonly ICurrentUserProvider userProvider;
    private readonly IUserStore userStore;


    public void SetLifeCycleState(
        T entity,
        LifeCycleState newLifeCycleState, 
        bool ignorePossibleTransitions = false, 
        bool ignoreValidation = false)
    {
        var oldLifyCycleState = entity.LifeCycleState;

        // Setting the same state does nothing: no validation runs, and StateChangeAuthor is not
        // updated.
        if (oldLifyCycleState == newLifeCycleState)
        {
            return;
        }

        if (!ignoreValidation)
        {
            stateChangeValidator.EnsureLifeCycleStateChangeValid(
                entity,
                oldLifyCycleState,
                newLifeCycleState);
        }

        if (!ignorePossibleTransitions)
        {
            var possibleTransitions = transitionService.GetLifeCycleStateTransition(oldLifyCycleState);

            // For example, from Valid the table allows only Changing and Obsolete, so Valid to
            // PendingValid throws here unless ignorePossibleTransitions is set.
            if (!newLifeCycleState.In(possibleTransitions))
            {
                throw new InvalidOperationException(
                    ResourceManager.GetString(
                        "unavailableChangeStateXToStateY",
                        oldLifyCycleState.GetName(),
                        newLifeCycleState.GetName()));
            }
        }

        entity.LifeCycleState = newLifeCycleState;
        // The author is looked up from the current user's SID on every change that gets this far.
        entity.StateChangeAuthor = userStore.GetUserBySid<User>(userProvider.GetCurrentUserSid(), false);
    }


    public LifeCycleService(
        ILifeCycleTransitionService transitionService,
        ILifeCycleStateChangeValidator<T> stateChangeValidator,
        ICurrentUserProvider userProvider,
        IUserStore userStore)
    {
        this.transitionService = transitionService;
        this.stateChangeValidator = stateChangeValidator;
        this.userProvider = userProvider;
        this.userStore = userStore;
    }
}
