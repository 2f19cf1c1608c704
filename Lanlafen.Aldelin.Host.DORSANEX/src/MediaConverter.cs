using System;
using System.IO;
using ImageMagick;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Конвертор медиа данных.
    /// </summary>
    public class MediaConverter
    {
        /// <summary>
        /// Конвертровать данные в тип, понтяный браузеру.
        /// </summary>
        public (Stream stream, string mediaType) Convert(Stream stream, string mediaType, int page)
        {
            //Предполагаем, что все octet-stream - это текстовые файлы, а значит отдадим с типом text/* 
            if (mediaType == "application/octet-stream")
                return (stream, "text/*");
            else if (mediaType == "image/tiff")
                return (ConvertTiff(stream, page), "image/png"); 
            else           
                return (stream, mediaType);
        }

        /// <summary>
        /// Получить число страниц в медиа потоке.
        /// </summary>
        /// <param name="stream">Поток.</param>
        /// <param name="mediaType">Тип.</param>
        public int GetPageCount(Stream stream, string mediaType)
        {
            // Only TIFF can hold several pages here; every other type counts as a single page.
            if(mediaType != "image/tiff")
                return 1;
            // Reading the collection decodes every frame of the file, so the cost grows with the
            // page count.
            using var images = new MagickImageCollection();
            images.Read(stream);
            return images.Count;
        }

        /// <summary>
        /// Конвертировать tiff поток в png
        /// </summary>
        /// <param name="tiff">Поток tiff.</param>
        /// <param name="page">Нерм страницы.</param>
        /// <returns>Поток png.</returns>
        private Stream ConvertTiff(Stream tiff, int page)
        {
            // The stream may already have been read by the caller, so it is rewound before
            // decoding.
            if (tiff == null)
                throw new ArgumentNullException(nameof(tiff));

            // Page is zero-based and is cast to uint, so a negative page wraps to a very large
            // frame index instead of failing the cast.
            tiff.Position = 0;
            //Берем страницу из многостраничного файла
            MagickReadSettings settings = new ()
            {
                Format = MagickFormat.Tiff,
                FrameIndex = (uint)page,
                FrameCount = 1
            };

            // Only the requested frame is decoded, because the settings ask for one frame at that
            // index.
            using var image = new MagickImage(tiff, settings);
            var resultStream = new MemoryStream();
            image.Format = MagickFormat.Png;
            image.Write(resultStream);
            // Rewound so the caller reads the PNG from its first byte.
            resultStream.Position = 0;
            return resultStream;
        }
    }
}
