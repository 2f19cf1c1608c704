using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Notification;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class DowntimeReasonRepository<TViewDto, TInputDto> : GridDtoWithExtraFieldsRepository<ReferenceBookReasonsOfDowntime, TViewDto, TInputDto>,
		IDowntimeReasonRepository<TViewDto, TInputDto>
		where TViewDto : IIdContainer, IExtraFieldsModel
		where TInputDto : IIdContainer
	{
		public override void Delete(long id)
		{
			BeforeDelete(new[] {id});
			base.Delete(id);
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
