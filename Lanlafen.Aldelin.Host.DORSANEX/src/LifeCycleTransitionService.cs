/*
 * Defines which life-cycle states may follow a given state; LifeCycleService uses it to reject
 * changes outside this table. Each call builds a new array for the requested state.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class LifeCycleTransitionService : ILifeCycleTransitionService
{
    public LifeCycleState[] GetLifeCycleStateTransition(LifeCycleState versionState)
    {
        LifeCycleState[] result;

        // No list contains New, so no state can return to New. A state value without a case here
        // throws NotImplementedException.
        switch (versionState)
        {
            // New is the most open state: it may move to any of the other five states handled
            // here.
            case LifeCycleState.New:
                result = new[]
                {
                    LifeCycleState.Changing,
                    LifeCycleState.PendingValid,
                    LifeCycleState.Invalid,
                    LifeCycleState.Valid,
                    LifeCycleState.Obsolete,
                };
                break;
            case LifeCycleState.Changing:
                result = new[]
                {
                    LifeCycleState.PendingValid,
                    LifeCycleState.Invalid,
                    LifeCycleState.Valid,
                };
                break;
            case LifeCycleState.PendingValid:
                result = new[]
                {
                    LifeCycleState.Valid,
                    LifeCycleState.Invalid,
                    LifeCycleState.Changing,
                };
                break;
            // Valid and Invalid share the same targets: reopening for change, or retiring as
            // Obsolete.
            case LifeCycleState.Valid:
                result = new[]
                {
                    LifeCycleState.Changing,
                    LifeCycleState.Obsolete,
                };
                break;
            case LifeCycleState.Invalid:
                result = new[]
                {
                    LifeCycleState.Changing,
                    LifeCycleState.Obsolete,
                };
                break;
            // Obsolete cannot go straight to Valid; it must pass through Changing or PendingValid
            // first.
            case LifeCycleState.Obsolete:
                result = new[]
                {
                    LifeCycleState.Changing,
                    LifeCycleState.PendingValid,
                };
                break;
            default:
                throw new NotImplementedException();
        }

        return result;
    }
}
