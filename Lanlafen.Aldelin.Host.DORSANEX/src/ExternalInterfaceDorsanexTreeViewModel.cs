/*
 * Makes a tree node for an external interface, with an id built from its unique name followed by
 * the server id.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Элемент дерева системы - внешний интерфейс
/// </summary>
public class ExternalInterfaceDorsanexTreeViewModel : BaseDorsanexTreeViewModel
{
    public string InterfaceType { get; set; }

    public ExternalInterfaceDorsanexTreeViewModel(long serverId, string serverName, string uniqueName,
        string displayName,
        ExternalInterfaceState state)
        : base($"{uniqueName}{serverId}", displayName, Types.ExternalInterface, serverName, serverId)
    {
        // These checks run only after the base constructor has already used both strings. A blank
        // name still throws before the node is returned.
        ArgumentException.ThrowIfNullOrWhiteSpace(displayName);
        ArgumentException.ThrowIfNullOrWhiteSpace(uniqueName);
        
        InterfaceType = uniqueName;
        
        // A disabled interface is gray even if it has an exception. Only an enabled interface with
        // an exception turns red.
        if (!state.Enabled)
        {
            Style = "color: Gray";
        }
        else if(state.CurrentException != null)
        {
            Style = "color: Red";
        }
    }
}
