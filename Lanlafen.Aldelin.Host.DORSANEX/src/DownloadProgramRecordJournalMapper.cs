/*
 * Projects a DownloadProgramRecord entity into any DTO implementing
 * IDownloadProgramRecordJournalModel and hands the expression to MapperBase; the new() and class
 * constraints let the expression construct TDto and set the interface properties directly.
 */
using System.Linq.Expressions;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DownloadProgramRecordJournalMapper<TDto> : MapperBase<DownloadProgramRecord, TDto>
        where TDto : class, IDownloadProgramRecordJournalModel, new()
    {
        /// <inheritdoc />
        protected override Expression<Func<DownloadProgramRecord, TDto>> MapExpression {
            get {
                // Several names change on the way: DriverStateIdentifier becomes EventIdentifier,
                // ProgramName becomes ControlProgramName and ChannelId becomes Channel, and
                // ProcessingProgramRecord holds only the related record's MainProgram.
                return entity => new TDto() {
                    Id = entity.Id,
                    DriverIdentifier = entity.DriverIdentifier,
                    EventIdentifier = entity.DriverStateIdentifier,
                    TimeStamp = entity.Timestamp,
                    ControlProgramName = entity.ProgramName,
                    Channel = entity.ChannelId,
                    ProcessingProgramRecord = entity.ProcessingProgramRecord.MainProgram,
                    ProgramTextCheckResult = entity.ProgramTextCheckResult
                };
            }
        }
    }
}
