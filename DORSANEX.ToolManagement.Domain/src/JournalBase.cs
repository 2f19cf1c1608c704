using DORSANEX.Core.Contracts;
using Lanlafen.Orm;

namespace DORSANEX.ToolManagement.Domain
{
    /// <summary>
    /// Запись журнальной системы БД.
    /// </summary>
    public abstract class JournalBase : Entity, IIdContainer
    {
        /// <summary>
        /// Первичный ключ.
        /// </summary>
        [Key, Field]
        public long Id { get; private set; }

        /// <summary>
        /// Количество изменений свойств объекта. Используется для защиты от перезаписи потерянных изменений
        /// и сообщения об ошибке. Механизм защиты основан на сравнении значения в свойстве с таковым значением,
        /// но взятым из хранилища (получить его можно объявив запрос), то есть игнорируется идентификатор кэша
        /// </summary>
        [Field, Version]
        public int VersionId { get; private set; }

        /// <summary>
        /// Время инициализации записи.
        /// </summary>
        [Field]
        public DateTimeOffset StartDate { get; set; }

        /// <summary>
        /// Время закрытия записи. Если NULL - запись открыта.
        /// Единовременно в однотипном наборе истории может быть только одна открытая запись.
        /// </summary>
        [Field]
        public DateTimeOffset? EndDate { get; set; }

        /// <inheritdoc/>
        public JournalBase(Session session) : base(session) { }


        /// <summary>
        /// Вернёт корневой маршрут журналов в данном проекте.
        /// </summary>
        /// <returns></returns>
        public static string GetMainRoute() { return "journals/ToolManagement"; }
    }
}
