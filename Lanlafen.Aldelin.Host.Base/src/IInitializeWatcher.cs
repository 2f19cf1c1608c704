using Lanlafen.Orm;
using Lanlafen.Orm.Model;

namespace Lanlafen.Aldelin.Host.Base
{
    /// <summary>  Интерфейс для регистрации событий создания и инициализации полей.  </summary>
    /// <typeparam name="T">Тип сущности.</typeparam>
    public interface IInitializeWatcher<in T> : IEntityWatcher<T>, IEntityWatcher
        where T : IEntity
    {
        /// <summary>  Вызывается в момент инициализации прототипа <see cref="IEntity"/>.  </summary>
        /// <param name="entity">Сущность, в состоянии которой произошло изменение.</param>
        /// <remarks>Инициализация может отличаться от создания, если создание объекта выполняется из некоторого его "прототипа" (объекта инициализации).</remarks>
        void OnEntityInitialized(T entity);
    }
}
