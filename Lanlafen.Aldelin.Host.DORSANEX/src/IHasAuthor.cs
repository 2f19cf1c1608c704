using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Интерфейс описывает объект с возможностью проверки владельца;
    /// Полезен для ситуаций, когда пользователь может изменять\удалять\выполнять операции с сущностью, но только свои;
    /// При этом, в остальных карточках типа их может не быть;
    /// </summary>
    public interface IHasAuthor
    {
        /// <summary>
        /// Owner checked when a user may act only on entities of their own.
        /// </summary>
        User Author { get; }
    }
}
