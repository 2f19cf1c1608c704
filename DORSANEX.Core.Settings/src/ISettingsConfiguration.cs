/*
 * Supplies a settings group that SettingsGroup.Add attaches as a child.
 */
using DORSANEX.Core.Settings.Model;

namespace DORSANEX.Core.Settings;

public interface ISettingsConfiguration
{
    ISettingsGroup GetConfiguration();
}
