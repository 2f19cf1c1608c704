/*
 * Carries the descriptive data of a signal trigger: its provider type, names, group and field
 * list.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SignalTriggerInfo
{
    public SignalProviderType ProviderType { get; init; }

    public string Name { get; init; }

    public string Group { get; init; }

    public string TitleName { get; init; }

    public List<TriggerFieldInfo> Fields { get; init; }
}
