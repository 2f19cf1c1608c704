namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Source of allowed life-cycle transitions.
    /// </summary>
    public interface ILifeCycleTransitionService
    {
        /// <summary>
        /// Возвращает доступные к переходу состояния в зависимости от выбранной сущности
        /// </summary>
        /// <paramref name="versionState"></paramref>
        LifeCycleState[] GetLifeCycleStateTransition(LifeCycleState versionState);
    }
}
