using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

/// <summary>
/// Provides methods for mapping a <see cref="DownloadProgramRecord"/> entity to a download program record journal data transfer object (DTO) and creating a query to retrieve journal data.
/// </summary>
/// <typeparam name="TDto">The type of the download program record journal DTO.</typeparam>
public class DownloadProgramRecordJournalMapper<TDto>
  : MapperBase<DownloadProgramRecord, TDto>
  where TDto : class, IDownloadProgramRecordJournalModel, new()
{
  /// <summary>
  /// The expression must stay translatable by the ORM, so only property access and casts are used
  /// here. Method calls would break query translation.
  /// </summary>
  protected override Expression<Func<DownloadProgramRecord, TDto>> MapExpression
    => entity => new TDto
    {
      Id = entity.Id,
      DriverIdentifier = entity.DriverIdentifier,
      EventIdentifier = entity.DriverStateIdentifier,
      TimeStamp = entity.Timestamp,
      ControlProgramName = entity.ProgramName,
      Channel = (int)entity.ChannelId,
      ProcessingProgramRecord = entity.ProcessingProgramRecord.MainProgram,
      ProgramTextCheckResult = entity.ProgramTextCheckResult,
    };
}
