namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// The root settings object: the one singleton that creates every host setting, registered under
/// this interface as well as under its own type.
/// </summary>
public interface IRootSettingConfig
{
}
