/*
 * Reads log files from the folder given by LoggingFolderProvider and returns them as raw bytes or
 * as an in-memory zip archive, paired with a download name. The identity-based methods pick files
 * with the provider's search pattern, while GetAllZipLog takes every file in the folder. All
 * zipping goes through GetZipLogs(IEnumerable<string>), which opens each file with shared
 * read-write access so that files still being written can be read.
 */
namespace Lanlafen.DORSANEX.Contracts;

using global::DORSANEX.Core.Logging;
using System.IO.Compression;

/// <summary>
/// LogFileProvider
/// </summary>
public class LogFileProvider(LoggingFolderProvider loggingFolderProvider)
{
    private readonly LoggingFolderProvider loggingFolderProvider = loggingFolderProvider;

    private static string GetZipFileName(string identity)
    {
        var now = DateTimeOffset.Now;
        // The name is the identity plus local time to the second, in the form
        // identity_YYYY_MM_DD_hh_mm_ss.zip, so two calls within the same second yield the same
        // name.
        return $"{identity}_{now.Year:0000}_{now.Month:00}_{now.Day:00}_{now.Hour:00}_{now.Minute:00}_{now.Second:00}.zip";
    }
    public byte[] GetZipLogs(IEnumerable<string> files)
    {
        using var memoryStream = new MemoryStream();
        // leaveOpen is true so memoryStream outlives the archive, and the archive must be disposed
        // before the bytes are read, because the zip's central directory is written on dispose.
        using (var archive = new ZipArchive(memoryStream, ZipArchiveMode.Create, true))
        {
            foreach (var file in files)
            {
                // Entries carry only the file name, so two paths with the same name in different
                // folders produce duplicate entries.
                var entry = archive.CreateEntry(Path.GetFileName(file));
                entry.LastWriteTime = File.GetLastWriteTime(file);
                using var fileStream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                using Stream entryStream = entry.Open();
                fileStream.CopyTo(entryStream);
            }
        }
        memoryStream.Seek(0, SeekOrigin.Begin);
        return memoryStream.ToArray();
    }
    public byte[] GetFile(string logFileName)
    {
        using var fileStream = new FileStream(Path.Combine(loggingFolderProvider.LoggingFolder, logFileName), FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        var bytes = new byte[fileStream.Length];
        fileStream.Read(bytes, 0, bytes.Length);
        return bytes;
    }
    public (string FileName, byte[] Bytes) GetFileWithName(string logFileName) => (logFileName, GetFile(logFileName));
    public (string FileName, byte[] Bytes) GetZipLogs(string identity)
    {
        var files = Directory.EnumerateFiles(loggingFolderProvider.LoggingFolder, loggingFolderProvider.GetLogSearchPattern(identity));
        var outfileName = GetZipFileName(identity);
        var zip = GetZipLogs(files);
        return (outfileName, zip);
    }
    public IEnumerable<string> GetLogFileList(string identity) => Directory
        .EnumerateFiles(loggingFolderProvider.LoggingFolder, loggingFolderProvider.GetLogSearchPattern(identity));
    public LogFile[] GetLogList(string identity) => GetLogFileList(identity)
        .Select(x => new LogFile() { FileName = Path.GetFileName(x), ModifiedDate = File.GetLastWriteTimeUtc(x) }).ToArray();

    public (string FileName, byte[] Bytes) GetAllZipLog(string outputFileName)
    {
        // GetFiles with no pattern takes every file in the folder regardless of identity, but not
        // files in subfolders.
        var files = Directory.GetFiles(loggingFolderProvider.LoggingFolder);
        var zip = GetZipLogs(files);
        return (GetZipFileName(outputFileName), zip);
    }
    public (string FileName, byte[] Bytes) GetFileZipLog(string logFileName)
    {
        var zip = GetZipLogs([Path.Combine(loggingFolderProvider.LoggingFolder, logFileName)]);
        return (logFileName, zip);
    }
}
