namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Элемент дерева системы - состояние драйвера
    /// </summary>
    internal class DriverStateDataTreeViewModel(string id, string serverName, long serverId) : BaseDorsanexTreeViewModel(id, "data", Types.DriverStateData, serverName, serverId)
    {
        /// <summary>
        /// Имеются ли у состояния поля
        /// </summary>
        public bool HasItems { get; set; } = false;
    }
}
