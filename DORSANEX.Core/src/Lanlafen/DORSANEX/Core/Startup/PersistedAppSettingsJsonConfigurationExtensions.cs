/*
 * Makes sure appsettings.json exists in configDir, creating the folder and an empty JSON object if
 * needed, then adds the file as an optional configuration source that reloads on change.
 */
using Microsoft.Extensions.Configuration;
using System.IO;

namespace Lanlafen.DORSANEX.Core.Startup;

public static class PersistedAppSettingsJsonConfigurationExtensions
{
    public static IConfigurationBuilder AddPersistedAppSettingsJson(this ConfigurationManager configuration, string configDir)
    {
        var jsonPath = Path.Combine(configDir, "appsettings.json");
        if (!File.Exists(jsonPath))
        {
            Directory.CreateDirectory(configDir);
            File.WriteAllText(jsonPath, "{}");
        }

        return configuration.AddJsonFile(jsonPath, true, true);
    }

}
