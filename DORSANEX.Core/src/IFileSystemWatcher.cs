/*
 * Mirrors a file watcher's Created and Changed events and settings, adding
 * EnableRaisingForExistedFiles and explicit StartWatch and StopWatch calls.
 */
using System.IO;

namespace DORSANEX.Core;

public interface IFileSystemWatcher
{
    event FileSystemEventHandler Created;

    event FileSystemEventHandler Changed;

    string Path { get; set; }

    string Filter { get; set; }

    bool EnableRaisingEvents { get; set; }
    bool EnableRaisingForExistedFiles { get; set; }
    bool IncludeSubdirectories { get; set; }

    void StartWatch();

    void StopWatch();
}
