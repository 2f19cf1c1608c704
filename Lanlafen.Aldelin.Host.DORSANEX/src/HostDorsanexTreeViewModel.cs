/*
 * Root of the tree, with the fixed id "0" and server id 0. The list constructor also sets the
 * given server nodes as its children.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Элемент дерева системы - хост
    /// </summary>
    public class HostDorsanexTreeViewModel : BaseDorsanexTreeViewModel
    {
        public HostDorsanexTreeViewModel() : base("0", "DORSANEXHost", Types.Host, "DORSANEX Host", 0L)
        {
        }

        public HostDorsanexTreeViewModel(List<ServerDorsanexTreeViewModel> servers) : this()
        {
            Items = servers;
        }
    }
}
