/*
 * Builds an expression tree that projects a ControlProgramEventRecord entity into any journal DTO
 * type implementing IControlProgramEventRecordJournalModel, flattening related objects into plain
 * values; MapperBase receives the projection through the MapExpression override.
 */
using System.Linq.Expressions;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class ControlProgramEventRecordJournalMapper<TDto> : MapperBase<ControlProgramEventRecord, TDto>
		where TDto : class, IControlProgramEventRecordJournalModel, new()
	{
		/// <inheritdoc />
		protected override Expression<Func<ControlProgramEventRecord, TDto>> MapExpression {
			get {
				// The version becomes a ControlProgramVersionTextModel built from its file name,
				// its version number and the parent program's name; the user collapses to
				// DisplayName and the job document to its Link string.
				return entity => new TDto() {
					Id = entity.Id,
					ControlProgramVersion = new ControlProgramVersionTextModel(
						entity.VersionOfControlProgram.FileName,
						entity.VersionOfControlProgram.VersionNumber,
						entity.VersionOfControlProgram.ControlProgram.Name),
					DriverIdentifier = entity.DriverIdentifier,
					FileModificationDate = entity.FileModificationDate,
					IsAccepted = entity.IsAccepted,
					IsActivated = entity.IsActivated,
					Message = entity.Message,
					Status = entity.Status,
					TimeStamp = entity.TimeStamp,
					User = entity.User.DisplayName,
					Channel = entity.Channel,
					ControlProgramSource = entity.ControlProgramSource,
					JobDocumentLink = entity.JobDocumentLink.Link
				};
			}
		}
	}
}
