using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Service for managing Machine State Records. Also <see cref="MachineStateRecord"/>.
  /// </summary>
  public interface IMachineStateRecordService
  {
    /// <summary>
    /// Closes the specified machine state record. If the record is already closed, no action is performed.
    /// </summary>
    /// <typeparam name="T">Type of result expected.</typeparam>
    /// <param name="recordId">Id of the record to close.</param>
    /// <param name="endDate">Date of closure.</param>
    /// <returns>Specified record after the update.</returns>
    public T Close<T>(long recordId, DateTimeOffset endDate) where T : class;

    /// <summary>
    /// Creates a new machine state record.
    /// </summary>
    /// <typeparam name="T">Type of result expected.</typeparam>
    /// <param name="eventInfo">Machine state record.</param>
    /// <returns>created record.</returns>
    T Create<T>(MachineStateEventInfo eventInfo) where T : class;

    /// <summary>
    /// Returns a machine state record by id.
    /// </summary>
    /// <typeparam name="T"> Type of the result returned.</typeparam>
    /// <param name="id">Record id.</param>
    /// <returns></returns>
    T Get<T>(long id) where T : class;
  }
}
