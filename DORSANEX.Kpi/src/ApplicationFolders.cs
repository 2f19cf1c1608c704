using System.IO;

using DORSANEX.Core.Configuration;

using Microsoft.Extensions.Logging;

namespace DORSANEX.Kpi;

/// <summary>
/// Provides folders used for report generation and storage
/// </summary>
public class ApplicationFolders(IServiceFolderProvider serviceFolderProvider, ILogger<ApplicationFolders> logger)
{
    /// <summary>
    /// Path to the folder where reports are stored
    /// </summary>
    public string ReportsFolder
    {
        get
        {
            InitializeFolders();
            return ReportsRoot;
        }
    }

    /// <summary>
    /// Path to the folder where reports that are scheduled for sending are stored
    /// </summary>
    public string ReportsInboxFolder
    {
        get
        {
            InitializeFolders();
            return ReportsInboxRoot;
        }
    }

    /// <summary>
    /// Folder where screenshots are stored
    /// </summary>
    public string ReportsScreenshotsFolder => Path.Join(Path.GetTempPath(), DorsanexReports, "screenshots");

    /// <summary>
    /// Creates temporary folder for report generation
    /// </summary>
    /// <returns></returns>
    public string CreateTemporaryFolder()
    {
        InitializeFolders();
        var path = Path.Combine(TempFolder, Path.GetRandomFileName());
        Directory.CreateDirectory(path);
        return path;
    }
    private const string DorsanexReports = "dorsanex.reports";
    private string ReportsRoot => Path.Combine(serviceFolderProvider.LanlafenFolder, DorsanexReports);
    private string ReportsInboxRoot => Path.Combine(TempFolder, "inbox");
    private string TempFolder => Path.Combine(Path.GetTempPath(), DorsanexReports);

    private object? foldersInitialized;

    #region Folder Initialization

    /// <summary>
    /// Initialize temporary folder
    /// </summary>
    private void InitializeFolders()
    {
        // Runs once per instance, on the first access to any folder property or temporary folder;
        // LazyInitializer lets only one published result stand, though the factory may run on more
        // than one thread at once.
        LazyInitializer.EnsureInitialized(ref foldersInitialized, () =>
        {
            try
            {
                // Clears leftovers from a previous run; the inbox lives under this folder, so
                // queued reports from before the restart are dropped.
                if (Directory.Exists(TempFolder))
                {
                    Directory.Delete(TempFolder, true);
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Unable to delete temporary folder {Folder}", TempFolder);
            }

            // The temp folder is created before the inbox because the inbox is nested inside it.
            foreach (var folder in new[] { TempFolder, ReportsRoot, ReportsInboxRoot })
            {
                try
                {
                    Directory.CreateDirectory(folder);
                }
                catch (Exception ex)
                {
                    logger.LogError(ex, "Unable to create folder {Folder}", folder);
                }
            }

            // The returned object only marks the work as done; a null result would make the
            // factory run again.
            return new object();
        }
        );
    }

    #endregion
}
