using Microsoft.AspNetCore.StaticFiles;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// MIME types of files by their extension.
    /// </summary>
    public static class MimeTypeHelper
    {
        private const string DefaultMimeType = "application/octet-stream";

        private static readonly FileExtensionContentTypeProvider provider = new FileExtensionContentTypeProvider();

        /// <summary>
        /// The MIME type of <paramref name="extension"/> (with or without the dot); application/octet-stream
        /// when it is unknown or empty.
        /// </summary>
        public static string Get(string extension)
        {
            if (string.IsNullOrEmpty(extension))
            {
                return DefaultMimeType;
            }

            return provider.TryGetContentType(extension.StartsWith('.') ? "file" + extension : "file." + extension, out var mimeType)
                ? mimeType
                : DefaultMimeType;
        }
    }
}
