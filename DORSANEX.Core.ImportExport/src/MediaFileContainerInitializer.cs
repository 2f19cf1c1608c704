/*
 * Loads the bytes of every media file listed in a container into a dictionary keyed by file name.
 * Names are trimmed first and then checked for repeats, so the dictionary never gets the same key
 * twice. Any read error is logged and rethrown, leaving MediaFilesBody unchanged.
 */
namespace DORSANEX.Core.ImportExport;

using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

public class MediaFileContainerInitializer
{
    private readonly IFileSystem fileSystem;
    private readonly ILogger<MediaFileContainerInitializer> logger;

    public MediaFileContainerInitializer(IFileSystem fileSystem, ILogger<MediaFileContainerInitializer> logger)
    {
        this.fileSystem = fileSystem;
        this.logger = logger;
    }

    public void Initialize(IMediaFilesContainerXml mediaFilesContainer)
    {
        mediaFilesContainer.MediaFiles = mediaFilesContainer.MediaFiles.Select(fileName => fileName.Trim()).ToArray();
        EnsureNoDuplicates(mediaFilesContainer.MediaFiles);

        mediaFilesContainer.MediaFilesBody = GetFilesBody(mediaFilesContainer.MediaFiles);
    }

    private static void EnsureNoDuplicates(string[] files)
    {
        // Grouping uses case-sensitive string equality after trimming, so " a.png" and "a.png"
        // collide while "A.png" and "a.png" do not; only the first repeated name is reported.
        var findDuplicates = (
            from file in files
            group file by file
            into fileGroup
            where fileGroup.Count() > 1
            select fileGroup.Key
        ).FirstOrDefault();

        if (!string.IsNullOrEmpty(findDuplicates))
        {
            throw new InvalidOperationException("Duplicate media files found: " + findDuplicates);
        }
    }

    private Dictionary<string, byte[]> GetFilesBody(string[] filesPath)
    {
        var result = new Dictionary<string, byte[]>();

        if (filesPath == null)
        {
            return result;
        }

        foreach (var fileName in filesPath)
        {
            try
            {
                var body = fileSystem.ReadAllBytes(fileName);
                // Files whose read returns null are left out of the dictionary rather than stored
                // as empty.
                if (body != null)
                {
                    result.Add(fileName, body);
                }
            }
            catch (Exception e)
            {
                logger.LogError(e, "Error occured while reading file '{file}'", fileName);
                throw;
            }
        }

        return result;
    }
}
