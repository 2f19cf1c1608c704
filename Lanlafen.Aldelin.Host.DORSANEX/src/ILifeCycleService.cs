/*
 * Changes an entity's lifecycle state, with flags that skip transition checks or validation.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface ILifeCycleService<T> where T: IHasLifeCycle
    {
        void SetLifeCycleState(T entity, LifeCycleState newLifeCycleState, bool ignorePossibleTransitions = false, bool ignoreValidation = false);
    }
}
