/*
 * Deletes the folder of a media file storage record when that record is removed, doing the file
 * work in a callback passed to the after-transaction executor. The callback runs under a system
 * session, checks that the record is gone, then deletes the directory if it exists and logs any
 * failure.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using DORSANEX.Core;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class MediaFileStorageWatcher : IRemovingWatcher<MediaFileStorage>
  {
    private readonly Lanlafen.Aldelin.Host.Security.IAfterTransactionExecutor afterTransactionExecutor;
    private readonly IMediaFileStorageDataService mediaFileDataService;
    private readonly ILogger logger;

    public void OnEntityRemoving(MediaFileStorage entity)
    {
      // The id and folder path are taken now, while the entity is still loaded, because the
      // callback uses only these captured values.
      var id = entity.Id;
      var directoryName = this.mediaFileDataService.GetFolderPath(entity);
      this.afterTransactionExecutor.Execute(serviceProvider =>
      {
        IFileSystem fileSystem = serviceProvider.GetService<IFileSystem>();
        serviceProvider.GetRequiredService<Lanlafen.Aldelin.Host.Security.ISystemSessionExecutor>().Execute(() =>
       {
          // While a record with this id can still be found, the folder is left in place.
          if (Query.SingleOrDefault<MediaFileStorage>(id) != null)
            return;
          try
          {
            if (fileSystem.DirectoryExists(directoryName))
              fileSystem.DeleteDirectory(directoryName);
          }
          catch (Exception ex)
          {
            // The error is logged and not rethrown, so a failed delete does not propagate out of
            // the callback.
            this.logger.LogError(ex, "Error");
          }
       });
      });
    }

    public MediaFileStorageWatcher(
      Lanlafen.Aldelin.Host.Security.IAfterTransactionExecutor afterTransactionExecutor,
      IFileSystem fileSystem,
      IMediaFileStorageDataService mediaFileDataService,
      ILogger<MediaFileStorageWatcher> logger)
    {
      this.afterTransactionExecutor = afterTransactionExecutor;
      this.mediaFileDataService = mediaFileDataService;
      this.logger = logger;
    }
  }
}
