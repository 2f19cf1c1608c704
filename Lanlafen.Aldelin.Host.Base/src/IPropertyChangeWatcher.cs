using Lanlafen.Orm;
using Lanlafen.Orm.Model;

namespace Lanlafen.Aldelin.Host.Base
{
    /// <summary>  Интерфейс для регистрации событий изменения свойства.  </summary>
    /// <typeparam name="T">Тип сущности.</typeparam>
    public interface IPropertyChangeWatcher<in T> : IEntityWatcher<T>, IEntityWatcher
        where T: IEntity
    {
        /// <summary>  Вызывается при изменении значения поля. </summary>
        /// <param name="entity">Сущность, в состоянии которой произошло изменение.</param>
        /// <param name="fieldInfo">Информация о поле.</param>
        /// <param name="oldValue">Предыдущее значение.</param>
        /// <param name="newValue">Новое значение.</param>
        void OnEntityPropertyChanged(T entity, FieldInfo fieldInfo, object oldValue, object newValue);
    }
}
