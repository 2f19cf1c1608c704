using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Base
{
    /// <summary>
    /// Часовщик для регистрации событий для сущностей.
    /// </summary>
    public interface IWatcherManager
    {
        /// <summary>
        /// Зарегистрировать часовщика для указанного типа сущности.
        /// </summary>
        /// <typeparam name="TEntity">Тип сущности.</typeparam>
        /// <param name="watcher">Часовщик.</param>
        void RegisterWatcher<TEntity>(IEntityWatcher<TEntity> watcher) where TEntity: IEntity;

        /// <summary>
        /// Зарегистрировать часовщика для указанного типа сущности.
        /// </summary>
        /// <typeparam name="TEntity">Тип сущности.</typeparam>
        /// <param name="watcher">Часовщик.</param>
        void RegisterWatcher<TEntity>(IEntityWatcher watcher) where TEntity : IEntity;

        /// <summary>
        /// Зарегистрировать часовщика для всех сущностей.
        /// </summary>
        /// <param name="watcher">Часовщик.</param>
        void RegisterWatcher(IEntityWatcher watcher);
        
        /// <summary>
        /// Отменить регистрацию часовщика для указанного типа сущности.
        /// </summary>
        /// <typeparam name="TEntity">Тип сущности.</typeparam>
        /// <param name="watcher">Часовщик.</param>
        void UnRegisterWatcher<TEntity>(IEntityWatcher<TEntity> watcher) where TEntity : IEntity;

        /// <summary>
        /// Отменить регистрацию часовщика для указанного типа сущности.
        /// </summary>
        /// <typeparam name="TEntity">Тип сущности.</typeparam>
        /// <param name="watcher">Часовщик.</param>
        void UnRegisterWatcher<TEntity>(IEntityWatcher watcher) where TEntity : IEntity;

        /// <summary>
        /// Отменить регистрацию часовщика для всех сущностей.
        /// </summary>
        /// <param name="watcher">Часовщик.</param>
        void UnRegisterWatcher(IEntityWatcher watcher);

        /// <summary>
        /// Зарегистрировать часовщика для указанного типа сущности.
        /// </summary>
        /// <param name="watcher">Часовщик.</param>
        /// <param name="entityType">Тип сущности.</param>
        void RegisterWatcher(IEntityWatcher watcher, System.Type entityType);

        /// <summary>
        /// Отменить регистрацию часовщика для указанного типа сущности.
        /// </summary>
        /// <param name="watcher">Часовщик.</param>
        /// <param name="entityType">Тип сущности.</param>
        void UnRegisterWatcher(IEntityWatcher watcher, System.Type entityType);
    }
}
