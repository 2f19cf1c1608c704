using System;
using System.IO;
using DORSANEX.Core;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Управляет файлами приложений (файловая система + БД).
    /// </summary>
    public class MediaFileStorageDataService : IMediaFileStorageDataService
    {
        /// <summary>
        /// Files live under MediaFileFolder, then the storage id, then the file name.
        /// </summary>
        private readonly DorsanexSettings dorsanexSettings;
        private readonly IConvertedMediaFilesCache mediaFileConverterService;
        private readonly IFileSystem fileSystem;

        public MediaFileStorageDataService(
            DorsanexSettings dorsanexSettings
            , IConvertedMediaFilesCache mediaFileConverterService
            , IFileSystem fileSystem
        )
        {
            this.dorsanexSettings = dorsanexSettings;
            this.mediaFileConverterService = mediaFileConverterService;
            this.fileSystem = fileSystem;
        }

        /// <summary>
        /// Получить полный путь, по которому хранится информация о приложении. Это будет просто папка
        /// без указания имени файла.
        /// </summary>
        /// <param name="mediaFile">Приложение.</param>
        public string GetFolderPath(MediaFileStorage mediaFile)
        {
            return Path.Combine(dorsanexSettings.MediaFileFolder.Value, mediaFile.Id.ToString());
        }

        /// <summary>
        /// Получить полный путь, по которому хранится информация о приложении.
        /// </summary>
        /// <param name="mediaFile">Приложение.</param>
        public string GetFilePath(MediaFileStorage mediaFile)
        {
            return Path.Combine(
                dorsanexSettings.MediaFileFolder.Value,
                mediaFile.Id.ToString(),
                mediaFile.FileName
            );
        }

        /// <summary>
        /// Прочитать данные приложения из хранилища данных.
        /// </summary>
        /// <param name="mediaFile">Приложение.</param>
        public byte[] GetData(MediaFileStorage mediaFile)
        {
            var fileName = GetFilePath(mediaFile);
            // A missing file yields an empty array rather than an exception.
            if (!fileSystem.FileExists(fileName))
                return Array.Empty<byte>();

            return fileSystem.ReadAllBytes(fileName);
        }
        
        /// <summary>
        /// Получение потока данных, который возможно просматривать в браузере. Для tiff будет возможно
        /// просмотр всех страниц.
        /// </summary>
        public BrowserViewableMediaStream GetDataStream(MediaFileStorage mediaFile)
        {
            var filePath = GetFilePath(mediaFile);
            if (!fileSystem.FileExists(filePath))
                return new BrowserViewableMediaStream(filePath, filePath, Stream.Null, String.Empty);
            // Always page 0; other pages are requested through MediaService.
            return mediaFileConverterService.GetViewableStream(filePath, 0);
        }
        
        /// <summary>
        /// Проверяет наличие данных приложения в хранилище данных.
        /// </summary>
        /// <param name="mediaFile">Приложение.</param>
        public bool IsFileDataExists(MediaFileStorage mediaFile)
        {
            var fileName = GetFilePath(mediaFile);
            return fileSystem.FileExists(fileName);
        }

        /// <summary>
        /// Записать данные приложения в хранилище данных.
        /// </summary>
        /// <param name="mediaFile">Приложение.</param>
        public void WriteData(MediaFileStorage mediaFile, byte[] data)
        {
            var fileName = GetFilePath(mediaFile);
            // Existing data is deleted and rewritten rather than appended, and the storage folder
            // is created on first write.
            if (fileSystem.FileExists(fileName))
                fileSystem.DeleteFile(fileName);
            var dirName = Path.GetDirectoryName(fileName);
            if (!fileSystem.DirectoryExists(dirName))
                fileSystem.CreateDirectory(dirName);
            fileSystem.WriteAllBytes(fileName, data);
        }
    }
}
