using Microsoft.AspNetCore.Http;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// File names of uploaded and generated files, and how program file names are matched.
    /// </summary>
    public static class FileNameHelper
    {
        // The characters no file name may hold on any system the files go to (Windows' set is the widest).
        private static readonly char[] invalidFileNameChars =
            Enumerable.Range(0, 32).Select(c => (char)c).Concat("<>:\"/\\|?*").ToArray();

        /// <summary>
        /// The name of an uploaded file without any client path before it.
        /// </summary>
        public static string GetFileName(IFormFile formFile)
        {
            return GetName(formFile.FileName);
        }

        /// <summary>
        /// <paramref name="fileName"/> with each character no file name may hold replaced by
        /// <paramref name="replacement"/>.
        /// </summary>
        public static string GetFilteredFileName(string fileName, string replacement)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return fileName;
            }

            return string.Join(replacement ?? string.Empty, fileName.Split(invalidFileNameChars)).Trim();
        }

        /// <summary>
        /// Whether two program file names name the same file: the names without their paths, case ignored.
        /// </summary>
        public static bool Equals(string fileName1, string fileName2)
        {
            if (fileName1 == null || fileName2 == null)
            {
                return fileName1 == fileName2;
            }

            return string.Equals(GetName(fileName1), GetName(fileName2), StringComparison.OrdinalIgnoreCase);
        }

        private static string GetName(string path)
        {
            return path?.Substring(path.LastIndexOfAny(new[] { '/', '\\' }) + 1);
        }
    }
}
