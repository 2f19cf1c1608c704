/*
 * Derives log locations from an injected service folder: a Logging subfolder, a file name ending
 * in an underscore, and a matching wildcard pattern.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using DORSANEX.Core.Configuration;

namespace DORSANEX.Core.Logging;

public class LoggingFolderProvider
{
    private readonly IServiceFolderProvider instanceProvider;

    public LoggingFolderProvider(IServiceFolderProvider serviceFolderProvider)
    {
        this.instanceProvider = serviceFolderProvider;
    }

    public string LoggingFolder => Path.Combine(this.instanceProvider.Folder, "Logging");

    /// <summary>
    /// For identity "api" this gives "api_.log".
    /// </summary>
    public string GetLogFileName(string logIdentity) => $"{logIdentity}_.log";

    /// <summary>
    /// For "api" this gives "api_*.log", which also matches names with text between the underscore
    /// and the extension.
    /// </summary>
    public string GetLogSearchPattern(string logIdentity) => $"{logIdentity}_*.log";
}
