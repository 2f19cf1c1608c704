using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Grid helpers of the media files of an owner.
    /// </summary>
    public static class MediaFilesServiceHelper
    {
        /// <summary>
        /// Turns a grid field of <see cref="MediaFileViewModel"/> (camel case, as the client sends it) into the
        /// <see cref="MediaFile"/> field it is mapped from: the file name is the entity's FileNameOverride
        /// (MediaFileMapper); the other fields keep their names.
        /// </summary>
        public static string Renamer(string fieldName)
        {
            var name = GridRequestProcessor.CamelCaseRenamer(fieldName);
            return name == nameof(MediaFileViewModel.FileName) ? nameof(MediaFile.FileNameOverride) : name;
        }
    }
}
