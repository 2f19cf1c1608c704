/*
 * Describes an attached media file by its id, description, file name and a name override.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.JobAnalyse
{
    [JsonExcludeTypeInfo]
    public class MediaFile
    {
        public long Id { get; set; }
        public string Description { get; set; }
        public string FileNameOverride { get; set; }
        public string FileName { get; set; }
    }
}
