/*
 * Per-type check on moving an entity from an old lifecycle state to a new one.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface ILifeCycleStateChangeValidator<T>
        where T: IHasLifeCycle
    {
        void EnsureLifeCycleStateChangeValid(T entity, LifeCycleState oldLifeCycleState, LifeCycleState newLifeCycleState);
    }
}
