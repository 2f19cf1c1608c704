using Lanlafen.Orm;
using Lanlafen.Orm.Model;

namespace Lanlafen.Aldelin.Host.Base
{
    /// <summary>
    /// Internal, so only this assembly sees it, unlike the public IWatcherManager. The On* members
    /// receive an entity event with its data, not a watcher; only AddWatcher and RemoveWatcher take
    /// a watcher. Their parameters match the watcher interfaces: OnEntityChanged carries what
    /// IPropertyChangeWatcher.OnEntityPropertyChanged takes, and the three set members carry what
    /// IPropertySetChangeWatcher takes. IEntity stands in for the watched type.
    /// </summary>
    internal interface IWatcherContainer
    {
        /// <summary>
        /// Добавить часовщика событий создания сущностей.
        /// </summary>
        /// <param name="entity">Сущность.</param>
        void OnEntityCreated(IEntity entity);

        /// <summary>
        /// Добавить часовщика событий инициализации сущностей.
        /// </summary>
        /// <param name="entity">Сущность.</param>
        void OnEntityInitialized(IEntity entity);

        /// <summary>
        /// Добавить часовщика событий изменения полей сущностей.
        /// </summary>
        /// <param name="entity">Сущность.</param>
        /// <param name="fieldInfo">Информация о поле сущности.</param>
        /// <param name="oldValue">Предыдущее значение поля сущности.</param>
        /// <param name="newValue">Новое значение поля сущности.</param>
        void OnEntityChanged(IEntity entity, FieldInfo fieldInfo, object oldValue, object newValue);

        /// <summary>
        /// Добавить часовщика событий добавления элементов в поле-множество.
        /// </summary>
        /// <param name="entity">Сущность, в состоянии которой произошло событие.</param>
        /// <param name="fieldInfo">Информация о поле.</param>
        /// <param name="entitySetBase">Множество, в которое был добавлен элемент.</param>
        /// <param name="item">Новый элемент множества.</param>
        void OnEntitySetAdd(IEntity entity, FieldInfo fieldInfo, EntitySetBase entitySetBase, Entity item);

        /// <summary>
        /// Добавить часовщика событий удаления элементов в поле-множество.
        /// </summary>
        /// <param name="entity">Сущность, в состоянии которой произошло событие.</param>
        /// <param name="fieldInfo">Информация о поле.</param>
        /// <param name="entitySetBase">Множество, в которое был удален элемент.</param>
        /// <param name="item">Удаленный элемент множества.</param>
        void OnEntitySetRemove(IEntity entity, FieldInfo fieldInfo, EntitySetBase entitySetBase, Entity item);

        /// <summary>
        /// Добавить часовщика событий очищения поля-множества.
        /// </summary>
        /// <param name="entity">Сущность, в состоянии которой произошло событие.</param>
        /// <param name="fieldInfo">Информация о поле.</param>
        void OnEntitySetClear(IEntity entity, FieldInfo fieldInfo);

        /// <summary>
        /// Добавить часовщика событий удаления сущностей.
        /// </summary>
        /// <param name="entity">Сущность.</param>
        void OnEntityRemoving(IEntity entity);

        /// <summary>
        /// Добавить часовщика событий.
        /// </summary>
        /// <param name="entityWatcher">Часовщик.</param>
        void AddWatcher(IEntityWatcher entityWatcher);

        /// <summary>
        /// Удалить часовщика событий.
        /// </summary>
        /// <param name="entityWatcher">Часовщик.</param>
        void RemoveWatcher(IEntityWatcher entityWatcher);
    }
}
