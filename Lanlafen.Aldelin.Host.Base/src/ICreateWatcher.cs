using Lanlafen.Orm;
using Lanlafen.Orm.Model;

namespace Lanlafen.Aldelin.Host.Base
{
    /// <summary>  Интерфейс для регистрации событий создания и инициализации полей.  </summary>
    /// <typeparam name="T">Тип сущности.</typeparam>
    public interface ICreateWatcher<in T> : IEntityWatcher<T>, IEntityWatcher
        where T : IEntity
    {
        /// <summary>  Вызывается в момент создания данного объекта типа <see cref="IEntity"/>.  </summary>
        /// <param name="entity">Сущность, в состоянии которой произошло изменение.</param>
        void OnEntityCreate(T entity);
    }
}
