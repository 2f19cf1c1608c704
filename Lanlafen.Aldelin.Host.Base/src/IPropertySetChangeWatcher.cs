using Lanlafen.Orm;
using Lanlafen.Orm.Model;

namespace Lanlafen.Aldelin.Host.Base
{
    /// <summary>  Интерфейс для регистрации событий добавления, удаления и очистки множества.  </summary>
    /// <typeparam name="T">Тип сущности.</typeparam>
    public interface IPropertySetChangeWatcher<in T> : IEntityWatcher<T>, IEntityWatcher
        where T : IEntity
    {
        /// <summary>  Вызывается при добавлении элемента в множество.  </summary>
        /// <param name="entity">Сущность, в состоянии которой произошло изменение.</param>
        /// <param name="fieldInfo">Информация о поле.</param>
        /// <param name="entitySetBase">Множество, в которое был добавлен элемент.</param>
        /// <param name="item">Новый элемент множества.</param>
        void OnEntityPropertySetAdd(T entity, FieldInfo fieldInfo, EntitySetBase entitySetBase, Entity item);

        /// <summary>  Вызывается при удалении элемента из множества.  </summary>
        /// <param name="entity">Сущность, в состоянии которой произошло изменение.</param>
        /// <param name="fieldInfo">Информация о поле.</param>
        /// <param name="entitySetBase">Множество, из которого был удален элемент.</param>
        /// <param name="item">Удаляемый из множества элемент.</param>
        void OnEntityPropertySetRemove(T entity, FieldInfo fieldInfo, EntitySetBase entitySetBase, Entity item);

        /// <summary>  Вызывается при очистке множества.  </summary>
        /// <param name="entity">Сущность, в состоянии которой произошло изменение.</param>
        /// <param name="fieldInfo">Информация о поле.</param>
        void OnEntityPropertySetClear(T entity, FieldInfo fieldInfo);
    }
}
