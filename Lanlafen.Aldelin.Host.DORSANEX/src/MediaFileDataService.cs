/*
 * Manages media files attached to an owner and keeps their bytes in storage records shared by
 * content hash. Creating a file reuses a storage whose hash matches the data, and removing the
 * last file that uses a storage removes that storage too. File names must be unique within an
 * owner, and that is checked before both create and rename. Each owner's files carry an Order;
 * moves first renumber them to 0..n-1 and then swap neighbours. Data and viewable streams are read
 * through the storage data service, and a file without storage gets a localized error.
 */
using DORSANEX.Core;
using DORSANEX.Core.DO.Exceptions;
using DORSANEX.Core.Localization;
using System;
using System.IO;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MediaFileDataService : IMediaFileDataService
    {
        private readonly IMediaFileStorageDataService mediaFileStorageDataService;
        private readonly IMediaFileDataMapper mediaFileDataProvider;
        private readonly ILocalizationService localizer;

        public MediaFileDataService(
            IMediaFileStorageDataService mediaFileStorageDataService,
            IMediaFileDataMapper mediaFileDataProvider,
            ILocalizationService localizer)
        {
            this.mediaFileStorageDataService = mediaFileStorageDataService;
            this.mediaFileDataProvider = mediaFileDataProvider;
            this.localizer = localizer;
        }

        private MediaFileStorage GetStorage(byte[] fileData)
        {
            var hash = FileHelper.CalculateHash(fileData);
            // Storage is matched by content hash alone, so identical bytes uploaded under
            // different names share one storage record; SingleOrDefault throws if two records hold
            // the same hash.
            return Query.All<MediaFileStorage>().SingleOrDefault(x => x.Hash == hash);
        }

        private MediaFileStorage BuildStorage(string fileName, byte[] fileData)
        {
            var hash = FileHelper.CalculateHash(fileData);
            var result = new MediaFileStorage(fileName, hash);
            mediaFileStorageDataService.WriteData(result, fileData);
            return result;
        }

        private void EnsureMediaFileDoesNotExists(
            IMediaFileOwner owner,
            string fileName,
            long? currentMediaFileId = null)
        {
            // Looks for a file of the same owner with the same name, skipping the file whose id is
            // given; more than one match makes SingleOrDefault throw instead of the duplicate-name
            // exception.
            var check = Query.All<MediaFile>()
                             .Where(x => x.Owner == owner
                                         && x.FileNameOverride == fileName
                                         && (!currentMediaFileId.HasValue || currentMediaFileId != x.Id))
                             .SingleOrDefault();
            if (check != null)
                throw new MediaFileAlreadyExistsException(fileName);
        }

        private void InitOrders(IMediaFileOwner owner)
        {
            // Renumbers the owner's files 0, 1, 2… in their current order; orders 3, 7, 7, 10
            // become 0, 1, 2, 3, and the tied files keep their enumeration order because OrderBy
            // is stable.
            var files = owner.MediaFiles.OrderBy(x => x.Order).ToArray();
            var orderCounter = 0;
            foreach (var item in files)
            {
                item.Order = orderCounter;
                orderCounter++;
            }
        }

        public MediaFile GetMediaFile(long mediaFileId)
        {
            var file = Query.SingleOrDefault<MediaFile>(mediaFileId);
            if (file == null)
                throw new EntityNotFoundException<MediaFile>(mediaFileId);
            return file;
        }

        public void RemoveMediaFile(long fileId)
        {
            var file = GetMediaFile(fileId);
            RemoveMediaFile(file);
        }

        public void RemoveMediaFile(MediaFile file)
        {
            var storage = file.Storage;
            file.Remove();
            // The storage is kept while other files still point at it; a file with no storage is
            // removed without touching any storage.
            if (storage?.Files.Count == 0)
            {
                // никто больше не использует это же приложенние - удаляем его
                storage.Remove();
            }
        }

        public MediaFile CreateMediaFile(long ownerId, string fileName, byte[] data)
        {
            var owner = Query.SingleOrDefault<IMediaFileOwner>(ownerId);
            return CreateMediaFile(owner, fileName, data);
        }

        /// <summary>
        /// Создать приложение.
        /// </summary>
        /// <param name="owner">Владелец приложения.</param>
        /// <param name="fileName">Имя приложения.</param>
        /// <param name="data">Файл приложения.</param>
        public MediaFile CreateMediaFile(IMediaFileOwner owner, string fileName, byte[] data)
        {
            // Strips any directory part, so docs/a.pdf is stored as a.pdf and checked for
            // duplicates under that name.
            fileName = Path.GetFileName(fileName);
            EnsureMediaFileDoesNotExists(owner, fileName);
            // If a storage with the same hash exists but its file is missing, the data is written
            // back into it instead of building a second storage.
            var storage = GetStorage(data);
            if (storage == null)
                storage = BuildStorage(fileName, data);
            else if (!mediaFileStorageDataService.IsFileDataExists(storage))
                mediaFileStorageDataService.WriteData(storage, data);

            // New files go after the existing ones: with orders 0, 1, 2 the new file gets 3.
            var order = EnumerableExtensions.MaxOrDefault(owner.MediaFiles, x => x.Order) + 1;
            return new MediaFile(owner, storage, order, fileName);
        }

        /// <summary>
        /// Получение потока данных, который возможно просматривать в браузере. Для tiff будет возможно
        /// просмотр всех страниц.
        /// </summary>
        public BrowserViewableMediaStream GetDataStream(long mediaFileId)
        {
            return GetDataStream(GetMediaFile(mediaFileId));
        }

        public BrowserViewableMediaStream GetDataStream(MediaFile file)
        {
            var storage = file.Storage;
            // A file without storage is reported with the localized fileNotFound message instead
            // of a null reference.
            if (storage == null)
                throw new InvalidOperationException(localizer.Translate("fileNotFound"));
            return mediaFileStorageDataService.GetDataStream(storage);
        }

        public byte[] GetData(long fileId)
        {
            var file = GetMediaFile(fileId);
            return GetData(file);
        }

        public byte[] GetData(MediaFile file)
        {
            var storage = file.Storage;
            if (storage == null)
                throw new InvalidOperationException(localizer.Translate("fileNotFound"));
            return mediaFileStorageDataService.GetData(storage);
        }

        public void UpdateMediaFile(MediaFileEditModel model)
        {
            var item = GetMediaFile(model.Id);
            if (item == null)
                throw new EntityNotFoundException<MediaFile>(model.Id);

            // Passing the file's own id lets a file keep its current name without tripping the
            // uniqueness check.
            EnsureMediaFileDoesNotExists(item.Owner, model.FileNameOverride, item.Id);
            item.FileNameOverride = model.FileNameOverride;
            item.Description = model.Description;
            item.IsRequiredToView = model.IsRequiredToView;
        }

        public void MoveUp(long mediaFileId)
        {
            var file = GetMediaFile(mediaFileId);
            var owner = file.Owner;
            // Renumbering first makes the orders contiguous, so the neighbour at Order − 1 exists
            // and Single finds exactly one file.
            InitOrders(owner);
            // A file already at 0 stays where it is.
            if (file.Order > 0)
            {
                // Swaps with the predecessor: a file at 2 moves to 1 and the file at 1 moves to 2.
                var down = owner.MediaFiles.Single(x => x.Order == file.Order - 1);
                file.Order = file.Order - 1;
                down.Order = down.Order + 1;
            }
        }

        public void MoveDown(long mediaFileId)
        {
            var file = GetMediaFile(mediaFileId);
            var owner = file.Owner;
            InitOrders(owner);
            // The last file, at Count − 1, stays put; otherwise it swaps with the file at Order +
            // 1, so with three files a file at 1 moves to 2 and the file at 2 moves to 1.
            if (file.Order < owner.MediaFiles.Count - 1)
            {
                var up = owner.MediaFiles.Single(x => x.Order == file.Order + 1);
                file.Order = file.Order + 1;
                up.Order = up.Order - 1;
            }
        }

        public MediaFileEditModel[] GetListByOwner(long ownerId)
        {
            // Returns the owner's files in display order, each mapped to an edit model by the
            // injected mapper.
            return Query.SingleOrDefault<IMediaFileOwner>(ownerId)
                        .MediaFiles
                        .OrderBy(x => x.Order)
                        .Select(x => mediaFileDataProvider.MapForEditor(x))
                        .ToArray();
        }
    }
}
