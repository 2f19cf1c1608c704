/*
 * Tree node for one server. Its id is the server id as text, and the server name serves as both
 * the label and ServerName.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Элемент дерева системы - сервер
    /// </summary>
    public class ServerDorsanexTreeViewModel : BaseDorsanexTreeViewModel
    {
        public ServerDorsanexTreeViewModel(Server server) 
            : base(server.Id.ToString(), server.Name, Types.Server, server.Name, server.Id)
        {
        }
    }
}
