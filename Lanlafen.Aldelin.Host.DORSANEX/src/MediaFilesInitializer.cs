/*
 * Strips directory parts from stored media file names. For each MediaFileStorage whose FileName
 * has a non-blank directory, it reads the blob through the storage service, replaces FileName with
 * the bare file name, and writes the data back.
 */
using System.IO;
using System.Linq;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [DataInitializer("MediaFilesInitializer-d8aa70d0c0e0")]
    public class MediaFilesInitializer : IDataInitializer
    {
        private readonly IMediaFileStorageDataService mediaStorageService;
        
        public void OnInitialize()
        {
            // ToArray takes the full list first, so the loop does not iterate a live query while
            // it changes rows.
            foreach (var model in Query.All<MediaFileStorage>().ToArray())
            {
                if (!string.IsNullOrWhiteSpace(Path.GetDirectoryName(model.FileName)))
                {
                    // The data is read while FileName still holds the old value and written after
                    // it changes. For example, "a/b/photo.png" becomes "photo.png", while a bare
                    // "photo.png" has an empty directory and is skipped.
                    var blobData = mediaStorageService.GetData(model);
                    var newName = Path.GetFileName(model.FileName);
                    model.FileName = newName;
                    mediaStorageService.WriteData(model, blobData);
                }
            }
        }

        public void OnStart()
        {
        }

        public MediaFilesInitializer(IMediaFileStorageDataService mediaStorageService)
        {
            this.mediaStorageService = mediaStorageService;
        }
    }
}
