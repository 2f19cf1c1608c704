/*
 * Maps downtime-reason-type input models onto ReferenceBookOfDowntimeReasonType entities through
 * the same ReferenceBookEntityFactory hooks, and declares the view and input models for them. Only
 * Name is validated and copied, and it is written through SetLocalizableFields together with the
 * creation flag.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class DowntimeReasonTypeFactory<TDto> : ReferenceBookEntityFactory<ReferenceBookOfDowntimeReasonType, TDto>
		where TDto : IIdContainer, IDowntimeReasonTypeInputModel, IExtraFieldsModel
	{
		protected override ReferenceBookOfDowntimeReasonType ConstructEntity(TDto dto) => new ReferenceBookOfDowntimeReasonType();

		/// <summary>
		/// An empty or null Name is the only failure this factory reports.
		/// </summary>
		protected override void Validate(TDto dto) => ValidateRequired(() => string.IsNullOrEmpty(dto.Name), nameof(dto.Name));

		protected override void InternalUpdate(ReferenceBookOfDowntimeReasonType entity, TDto dto, bool isCreation)
		{
			// Name is set inside SetLocalizableFields with isCreation instead of being assigned
			// directly; that call decides how creation and update differ.
			SetLocalizableFields(() => entity.Name = dto.Name, isCreation);
		}

		public DowntimeReasonTypeFactory(IDatabaseContext databaseContext, IExtraFieldsService extraFieldsService, IRepositoryExceptionBuilder exceptionBuilder)
		: base(databaseContext, extraFieldsService, exceptionBuilder)
		{
		}
	}

	public class DowntimeReasonTypeBaseViewModel : IIdContainer, IDowntimeReasonTypeModel
	{
		public long Id { get; set; }

		public string Name { get; set; }
	}

	public class DowntimeReasonTypeViewModel : DowntimeReasonTypeBaseViewModel, IExtraFieldsModel
	{
		/// <summary>
		/// Starts as an empty dictionary so readers never see null when no extra fields are given.
		/// </summary>
		public Dictionary<string, object> ExtraFields { get; set; } = new();
	}

	public class DowntimeReasonTypeInputModel : IDowntimeReasonTypeInputModel, IExtraFieldsModel
	{
		public long Id { get; set; }

		public string Name { get; set; }

		public Dictionary<string, object> ExtraFields { get; set; } = new();
	}
}
