/*
 * Projects a DownloadSubProgramRecord entity into any DTO implementing
 * IDownloadSubProgramRecordJournalModel; it is a smaller counterpart of the download program
 * mapper that carries the sub program name instead of program text details.
 */
using System.Linq.Expressions;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DownloadSubProgramRecordJournalMapper<TDto> : MapperBase<DownloadSubProgramRecord, TDto>
        where TDto : class, IDownloadSubProgramRecordJournalModel, new()
    {
        /// <inheritdoc />
        protected override Expression<Func<DownloadSubProgramRecord, TDto>> MapExpression {
            get {
                // As in the program mapper, DriverStateIdentifier feeds EventIdentifier and
                // ChannelId feeds Channel.
                return entity => new TDto() {
                    Id = entity.Id,
                    DriverIdentifier = entity.DriverIdentifier,
                    EventIdentifier = entity.DriverStateIdentifier,
                    TimeStamp = entity.Timestamp,
                    SubProgramName = entity.SubProgramName,
                    Channel = entity.ChannelId,
                };
            }
        }
    }
}
