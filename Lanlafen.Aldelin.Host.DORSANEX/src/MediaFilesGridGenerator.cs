/*
 * Feeds an editor grid with the media files of one owner, ordered by their Order value, and maps
 * each entity through the injected mapper.
 */
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class MediaFilesGridGenerator : GridGenerator<MediaFile, MediaFileEditModel, long>
	{
		private readonly IMediaFileDataMapper mediaFileDataProvider;

		protected override MediaFileEditModel BuildModel(MediaFile entity)
		{
			return mediaFileDataProvider.MapForEditor(entity);
		}

		protected override IQueryable<MediaFile> GetData(long ownerId)
		{
			// The owner is loaded by id as IMediaFileOwner, so any owner type implementing it
			// works.
			return Query.SingleOrDefault<IMediaFileOwner>(ownerId)
				.MediaFiles
				.OrderBy(x => x.Order);
		}

		public MediaFilesGridGenerator(IMediaFileDataMapper mediaFileDataProvider)
		{
			this.mediaFileDataProvider = mediaFileDataProvider;
		}
	}
}
