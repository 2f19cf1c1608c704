using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Base
{
    /// <summary>  Часовщик событий сущностей: общий признак всех интерфейсов часовщиков.  </summary>
    public interface IEntityWatcher
    {
    }

    /// <summary>  Часовщик событий сущностей указанного типа.  </summary>
    /// <typeparam name="T">Тип сущности.</typeparam>
    public interface IEntityWatcher<in T> : IEntityWatcher
        where T : IEntity
    {
    }
}
