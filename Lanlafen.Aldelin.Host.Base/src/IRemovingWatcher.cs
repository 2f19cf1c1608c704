using Lanlafen.Orm;
using Lanlafen.Orm.Model;

namespace Lanlafen.Aldelin.Host.Base
{
    /// <summary>  Интерфейс для регистрации событий удаления.  </summary>
    /// <typeparam name="T">Тип сущности.</typeparam>
    public interface IRemovingWatcher<in T> : IEntityWatcher<T>, IEntityWatcher
        where T : IEntity
    {
        /// <summary>  Вызывается перед удалением данного объекта типа <see cref="IEntity"/>.  </summary>
        /// <param name="entity">Сущность, в состоянии которой произошло изменение.</param>
        /// <remarks>Считается, что события, вызываемые при объявлении типов (<see cref="ICreateWatcher{T}.OnEntityCreate"/>, <see cref="IInitializeWatcher{T}.OnEntityInitialized"/>) зарезервированы для внутреннего использования.</remarks>
        void OnEntityRemoving(T entity);
    }
}
