/*
 * Projects a DowntimeReason entity into any DTO implementing IDowntimeJournalModel, so each
 * downtime reason entry becomes one journal row.
 */
using System.Linq.Expressions;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class DowntimeReasonJournalMapper<TDto> : MapperBase<DowntimeReason, TDto>
		where TDto : class, IDowntimeJournalModel, new()
	{
		/// <inheritdoc />
		protected override Expression<Func<DowntimeReason, TDto>> MapExpression {
			get {
				// The work center is reached through DowntimeInfo, then its Record, then that
				// record's Equipment, and the entity's OperatorComment is exposed as Comment.
				return entity => new TDto() {
					Id = entity.Id,
					VersionId = entity.VersionId,
					StartDate = entity.StartDate,
					EndDate = entity.EndDate,
					Status = entity.Status,
					Comment = entity.OperatorComment,
					User = entity.User.DisplayName,
					WorkCenterId = entity.DowntimeInfo.Record.Equipment.Id,
					WorkCenterName = entity.DowntimeInfo.Record.Equipment.Name,
					DowntimeReasonId = entity.Reason.Id,
					DowntimeReasonName = entity.Reason.Name
				};
			}
		}
	}
}
