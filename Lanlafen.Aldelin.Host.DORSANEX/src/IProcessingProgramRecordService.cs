using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Service for managing Processing Program Record. Also see <see cref="ProcessingProgramRecord"/>.
  /// </summary>
  public interface IProcessingProgramRecordService
  {
    /// <summary>
    /// Gets process program record by id
    /// </summary>
    /// <typeparam name="T">Type of output</typeparam>
    /// <param name="id">Id of process program record</param>
    T Get<T>(long id) where T : class;

    /// <summary>
    /// Working segments of one program record.
    /// </summary>
    DateTimeSegments GetWorkingSegments(ProcessingProgramRecord record);

    /// <summary>
    /// Builds the working segments from status changes ordered by start, up to an end that may be
    /// missing while the record is still open.
    /// </summary>
    DateTimeSegments GetWorkingSegments(DateTimeOffset? endDate, (DateTimeOffset Start, MachineProgramStatus Status)[] items);

    /// <summary>
    /// A null equipment id or channel leaves that filter unused.
    /// </summary>
    IQueryable<ProcessingProgramForEquipment> GetProcessingProgramByEqipmentAndChannelQuery(long? equipmentId, int? channel);
  }
}
