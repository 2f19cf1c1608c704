/*
 * Lists every media file of one technology version for a grid. The version's own files come first;
 * then, for each stage in Order, come that stage's files followed by the files of its operations
 * in Order. Each file becomes a row that names its owner's type, display text and position.
 */
using System.Linq;
using Lanlafen.Orm;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class TechnologyMediaFilesGridGenerator :
		GridGenerator<MediaFile, TechnologyMediaFileGridModel, long>
	{
		private readonly ICommonDataMapper commonDataProvider;

		/// <summary>
		/// OwnerType is parsed from the owner's runtime class name, so each owner class needs a
		/// matching MediaFileOwnerType member or Enum.Parse throws.
		/// </summary>
		protected override TechnologyMediaFileGridModel BuildModel(MediaFile entity)
		{
			return
				new TechnologyMediaFileGridModel
				{
					Id = entity.Id,
					OwnerType = Enum.Parse<MediaFileOwnerType>(entity.Owner.GetType().Name),
					OwnerName = commonDataProvider.GetObjectModelSafely(entity.Owner as DORSANEXDomainObject)?.DisplayText,
					OwnerOrder = GetOwnerOrder(entity.Owner),
					Description = entity.Description,
					FileNameOverride = entity.FileNameOverride,
					IsRequiredToView = entity.IsRequiredToView
				};
		}

		/// <summary>
		/// A stage with order 3 gives "3", an operation with order 2 in that stage gives "3.2", and
		/// any other owner gives an empty string.
		/// </summary>
		private string GetOwnerOrder(IMediaFileOwner entity)
		{
			switch (entity)
			{
				case TechnologyStage stage:
					return $"{stage.Order}";

				case TechnologyOperation technologyOperation:
					return $"{technologyOperation.Stage.Order}.{technologyOperation.Order}";
			}

			return string.Empty;
		}

		protected override IQueryable<MediaFile> GetData(long technologyVersionKey)
		{
			var technologyVersion = Query.SingleOrDefault<TechnologyVersion>(technologyVersionKey);

			//1. Берем свойства версии технологии
			var result = technologyVersion
				.MediaFiles
				.OrderBy(x => x.Order)
				.ToList();

			//2. Берем свойства всех этапов
			var stages = technologyVersion
				.Stages
				.ToArray()
				.OrderBy(x => x.Order);

			foreach (var stage in stages)
			{
				result.AddRange(stage.MediaFiles.OrderBy(x => x.Order));

				var operations = stage.Operations
					.OrderBy(x => x.Order)
					.ToArray();

				foreach (var op in operations)
				{
					result.AddRange(op.MediaFiles.OrderBy(x => x.Order));
				}
			}

			// The list is already in memory, so any further querying of this result also runs in
			// memory.
			return result.AsQueryable();
		}

		public TechnologyMediaFilesGridGenerator(ICommonDataMapper commonDataProvider)
		{
			this.commonDataProvider = commonDataProvider;
		}
	}
}
