/*
 * Maps downtime-reason input models onto ReferenceBookReasonsOfDowntime entities by overriding the
 * construction, validation and field-copy hooks of ReferenceBookEntityFactory, and declares the
 * view and input models used with it. InternalUpdate looks up the reason type by id through Query
 * and takes SortOrder from ISortOrderGetter when a new entity arrives without one. The input model
 * carries ReasonTypeId and a nullable SortOrder, while the view models carry a nested reason type
 * and a non-null SortOrder.
 */
using System.Text.RegularExpressions;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class DowntimeReasonFactory<TDto> : ReferenceBookEntityFactory<ReferenceBookReasonsOfDowntime, TDto>
		where TDto : IIdContainer, IDowntimeReasonInputModel, IExtraFieldsModel
	{
		protected override ReferenceBookReasonsOfDowntime ConstructEntity(TDto dto) => new ReferenceBookReasonsOfDowntime();

		/// <summary>
		/// Each check reports under its own key: an empty Name or Color, a Color not in six-digit
		/// hex form, a ReasonTypeId of zero and a null SortOrder.
		/// </summary>
		protected override void Validate(TDto dto)
		{
			ValidateRequired(() => string.IsNullOrEmpty(dto.Name), nameof(dto.Name));
			ValidateRequired(() => string.IsNullOrEmpty(dto.Color), nameof(dto.Color));
			// The pattern needs '#' followed by exactly six hex digits in either case, so
			// "#a0B1c2" passes while "#abc" and "a0b1c2" fail.
			Validate(() => !colorRegex.IsMatch(dto.Color), nameof(dto.Color), "incorrectColorFormat");
			// An id of zero counts as no type chosen, and the error uses the key "ReasonType"
			// rather than the property name.
			ValidateRequired(() => dto.ReasonTypeId == 0, "ReasonType");
			ValidateRequired(() => dto.SortOrder == null, nameof(dto.SortOrder));
		}

		protected override void InternalUpdate(ReferenceBookReasonsOfDowntime entity, TDto dto, bool isCreation)
		{
			SetLocalizableFields(() => entity.Name = dto.Name, isCreation);
			entity.Color = dto.Color;
			entity.ReasonCategory = dto.ReasonCategory;
			// The type is fetched by id, so the entity points at the stored reason type rather
			// than a copy built from the DTO.
			entity.ReasonType = Query.Single<ReferenceBookOfDowntimeReasonType>(dto.ReasonTypeId);
			entity.AllowSetInAnalytics = dto.AllowSetInAnalytics;
			entity.AllowSetInOperator = dto.AllowSetInOperator;
			entity.IsImportant = dto.IsImportant;

			// A supplied order always overwrites; on creation without one the getter provides the
			// next value; on update without one the stored value stays, so an entity at 5 keeps 5.
			if (dto.SortOrder != null)
				entity.SortOrder = dto.SortOrder.Value;

			if (isCreation && dto.SortOrder == null)
				entity.SortOrder = sortOrderGetter.GetNextSortOrder<ReferenceBookReasonsOfDowntime>();
		}

		public DowntimeReasonFactory(IDatabaseContext databaseContext, IExtraFieldsService extraFieldsService, IRepositoryExceptionBuilder exceptionBuilder, ISortOrderGetter sortOrderGetter)
			: base(databaseContext, extraFieldsService, exceptionBuilder)
		{
			this.sortOrderGetter = sortOrderGetter;
		}

		private readonly ISortOrderGetter sortOrderGetter;

		private readonly Regex colorRegex = new Regex("^#[0-9a-fA-F]{6}$");
	}

	public class DowntimeReasonBaseViewModel : IIdContainer, IDowntimeReasonModel
	{
		public long Id { get; set; }

		public string Name { get; set; }

		public string Color { get; set; }

		public DowntimeCategory ReasonCategory { get; set; }

		public SystemDefinedReasonOfDowntime? SystemDefinedReasonOfDowntime { get; set; }

		public bool AllowSetInAnalytics { get; set; }

		public bool AllowSetInOperator { get; set; }

		public bool IsImportant { get; set; }

		public int SortOrder { get; set; }

		public DowntimeReasonTypeViewModel ReasonType { get; set; }
	}

	public class DowntimeReasonViewModel : DowntimeReasonBaseViewModel, IExtraFieldsModel
	{
		/// <summary>
		/// Starts as an empty dictionary so readers get an empty set rather than null.
		/// </summary>
		public Dictionary<string, object> ExtraFields { get; set; } = new();
	}

	public class DowntimeReasonInputModel : IDowntimeReasonInputModel, IExtraFieldsModel
	{
		public long Id { get; set; }

		public string Name { get; set; }

		public string Color { get; set; }

		public DowntimeCategory ReasonCategory { get; set; }

		public long ReasonTypeId { get; set; }

		public SystemDefinedReasonOfDowntime? SystemDefinedReasonOfDowntime { get; set; }

		public bool AllowSetInAnalytics { get; set; }

		public bool AllowSetInOperator { get; set; }

		public bool IsImportant { get; set; }

		/// <summary>
		/// Nullable so a client can omit the order and leave it to the factory.
		/// </summary>
		public int? SortOrder { get; set; }

		public Dictionary<string, object> ExtraFields { get; set; } = new();
	}
}
