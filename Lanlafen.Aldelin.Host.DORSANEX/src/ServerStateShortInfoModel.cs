/*
 * Short view of a state configuration that copies its state identifier into both Id and
 * StateIdentifier, along with its name.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ServerStateShortInfoModel
{
    public Guid Id { get; set; }
    public Guid StateIdentifier { get; set; }
    public string Name { get; set; }

    public ServerStateShortInfoModel(StateConfigurationInfo stateConfigurationInfo) 
    {
        // Id mirrors StateIdentifier, so the two are equal after construction.
        Id = stateConfigurationInfo.StateIdentifier;
        StateIdentifier = stateConfigurationInfo.StateIdentifier;
        Name = stateConfigurationInfo.Name;
    }
}
