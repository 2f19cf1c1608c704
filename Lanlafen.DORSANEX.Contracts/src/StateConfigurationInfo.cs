namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// A server state: its identifier, its name and the names of the items it holds.
/// </summary>
public class StateConfigurationInfo
{
	public Guid StateIdentifier { get; set; }

	public string Name { get; set; }

	public string[] Items { get; set; }
}
