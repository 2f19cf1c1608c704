/*
 * Maps a sub-program download record to any journal model type that implements the shared
 * interface and has a parameterless constructor.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals
{
 public class DownloadSubProgramRecordJournalMapper<TDto> : MapperBase<DownloadSubProgramRecord, TDto>
  where TDto : class, IDownloadSubProgramRecordJournalModel, new()
 {
  /// <summary>
  /// The record's DriverStateIdentifier becomes EventIdentifier and ChannelId becomes Channel; the
  /// other fields keep their names.
  /// </summary>
  protected override Expression<Func<DownloadSubProgramRecord, TDto>> MapExpression => entity => new TDto
  {
   Id = entity.Id,
   DriverIdentifier = entity.DriverIdentifier,
   EventIdentifier = entity.DriverStateIdentifier,
   TimeStamp = entity.Timestamp,
   SubProgramName = entity.SubProgramName,
   Channel = entity.ChannelId
  };
 }
}
