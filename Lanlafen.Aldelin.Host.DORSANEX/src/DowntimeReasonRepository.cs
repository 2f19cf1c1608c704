/*
 * Repository for the downtime reason reference book. Before a reason is deleted, it reassigns
 * every downtime classified with that reason to the system-defined default reason. All other
 * operations come unchanged from the grid repository base.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Notification;
using Lanlafen.Orm.BulkOperations;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class DowntimeReasonRepository<TViewDto, TInputDto> : GridDtoWithExtraFieldsRepository<ReferenceBookReasonsOfDowntime, TViewDto, TInputDto>,
		IDowntimeReasonRepository<TViewDto, TInputDto>
		where TViewDto : IIdContainer, IExtraFieldsModel
		where TInputDto : IIdContainer
	{
		public override void Delete(long id)
		{
			// The reassignment runs first, so no downtime still points at the reason when the base
			// class removes it.
			BeforeDelete(new[] {id});
			base.Delete(id);
		}

		/// <summary>
		/// Downtimes classified with a reason about to be deleted go back to the default reason, as the
		/// reference book's own record removal does.
		/// </summary>
		private void BeforeDelete(long[] ids)
		{
			var defaultDowntimeReason = DowntimeReasonService.GetSystemDefinedReason(SystemDefinedReasonOfDowntime.Default);
			// One bulk update sets the default reason on every downtime whose reason id is in ids,
			// without loading those rows one by one.
			dbContext.Session.Query.All<DowntimeReason>().Where(x => ids.Contains(x.Reason.Id)).Set(x => x.Reason, x => defaultDowntimeReason).Update();
		}

		public DowntimeReasonRepository(
			IDatabaseContext dbContext,
			IEntityFactory<ReferenceBookReasonsOfDowntime, TInputDto> entityFactory,
			IMapperBase<ReferenceBookReasonsOfDowntime, TViewDto> entityMapper,
			IExtraFieldsService extraFieldsService,
			INotificationService<TViewDto> notificationService) :
			base(dbContext, entityFactory, entityMapper, extraFieldsService, notificationService)
		{
		}
	}
}
