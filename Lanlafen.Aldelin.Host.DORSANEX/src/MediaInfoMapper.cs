/*
 * Builds query projections that turn media files and job document links into one shared
 * MediaInfoDto shape, tagged with MediaSource so callers can tell the two kinds apart.
 */
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MediaInfoMapper
    {
        public IQueryable<MediaInfoDto> Map(IQueryable<MediaFile> mediaFiles)
        {
            // The Select stays on IQueryable, so the query provider translates it and no entities
            // are loaded before projection.
            return mediaFiles.Select(x => new MediaInfoDto
            {
                Id = x.Id,
                Name = x.FileNameOverride,
                MediaSource = MediaSource.MediaFile
            });
        }

        public IQueryable<MediaInfoDto> Map(IQueryable<JobDocumentLink> jobDocumentLinks)
        {
            return jobDocumentLinks.Select(x => new MediaInfoDto
            {
                Id = x.Id,
                Name = x.Link,
                MediaSource = MediaSource.DocumentLink,
                DocumentLinkType = x.DocumentType
            });
        }
    }
}
