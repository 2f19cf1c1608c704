/*
 * Fills in a file container's name and body from the file system before use. A path given
 * explicitly is always read, with failures logged and rethrown. A name given without a path is
 * tried as a path and is silently kept as a plain name if the file cannot be read. With neither
 * set, the default name is used and no body is set. File text is decoded with the container's
 * encoding, or the default when none is named, and re-encoded to the default encoding.
 */
using System.IO;
using System.Text;
#nullable enable

namespace DORSANEX.Core.ImportExport;

using System;
using Microsoft.Extensions.Logging;

public class FileContainerInitializer
{
    private readonly IFileSystem fileSystem;
    private readonly ILogger<FileContainerInitializer> logger;

    public FileContainerInitializer(
        IFileSystem fileSystem,
        ILogger<FileContainerInitializer> logger)
    {
        this.fileSystem = fileSystem;
        this.logger = logger;
    }

    public void Initialize(IFileContainerXml? fileContainer, string defaultFileName)
    {
        if (fileContainer == null)
        {
            return;
        }

        var fileName = fileContainer.FileName;
        var nameNotSet = string.IsNullOrWhiteSpace(fileName);
        var pathNotSet = string.IsNullOrWhiteSpace(fileContainer.FilePath);

        // The name may hold a full path, so it is moved to FilePath and cut to its last segment
        // only when reading succeeds; pathNotSet stays true, so the next block does not read the
        // file again.
        if (!nameNotSet && pathNotSet)
        {
            var bodyFallback = GetTextFileBodySafe(fileName, fileContainer.FileEncoding);
            if (bodyFallback != null)
            {
                fileContainer.FileName = Path.GetFileName(fileName);
                fileContainer.FilePath = fileName;
                fileContainer.FileBody = bodyFallback;
            }
        }

        if (!pathNotSet)
        {
            fileContainer.FileBody = GetTextFileBody(fileContainer.FilePath, fileContainer.FileEncoding);
            if (nameNotSet)
            {
                fileContainer.FileName = Path.GetFileName(fileContainer.FilePath);
            }
        }

        if (nameNotSet && pathNotSet)
        {
            fileContainer.FileName = defaultFileName;
        }
    }

    /// <summary>
    /// Returns null instead of throwing when the file is missing or when any read or encoding error
    /// occurs.
    /// </summary>
    private byte[]? GetTextFileBodySafe(string filePath, string encodingName)
    {
        try
        {
            if (filePath == null || !fileSystem.FileExists(filePath))
            {
                return null;
            }

            var fallback = GetTextFileBody(filePath, encodingName);
            return fallback;
        }
        catch
        {
            return null;
        }
    }

    private byte[] GetTextFileBody(string filePath, string encodingName)
    {
        if (filePath == null)
        {
            throw new ArgumentNullException(nameof(filePath));
        }

        var sourceEncoding = !string.IsNullOrWhiteSpace(encodingName) ? Encoding.GetEncoding(encodingName) : Constants.DefaultEncoding;
        var targetEncoding = Constants.DefaultEncoding;

        try
        {
            var text = fileSystem.ReadAllText(filePath, sourceEncoding);
            var body = targetEncoding.GetBytes(text);
            return body;
        }
        catch (Exception e)
        {
            logger.LogError(e, "Error occured while reading file '{filePath}'", filePath);
            throw;
        }
    }
}
