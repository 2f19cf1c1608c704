using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Service for managing Machine Mode Records. Also see <see cref="MachineModeRecord"/>.
  /// </summary>
  public interface IMachineModeRecordService
  {
    /// <summary>
    /// Closes the specified machine mode record. If the record is already closed, no action is performed.
    /// </summary>
    /// <typeparam name="T">Type of result expected.</typeparam>
    /// <param name="recordId">Id of the record to close.</param>
    /// <param name="endDate">Date of closure.</param>
    /// <returns>Specified record after the update.</returns>
    public T Close<T>(long recordId, DateTimeOffset endDate) where T : class;


    /// <summary>
    /// Creates a new machine mode record.
    /// </summary>
    /// <typeparam name="T">Type of result expected.</typeparam>
    /// <param name="eventInfo">Machine mode record.</param>
    /// <returns>created record.</returns>
    T Create<T>(MachineModeEventInfo eventInfo) where T : class;

    /// <summary>
    /// Creates a new machine mode record without a collection event. This may lead to data inconsistency. 
    /// Never call this outside of machine mode event handler or without an appropriate collection event.
    /// </summary>
    /// <param name="mode">Type of machine mode record for record being created.</param>
    /// <param name="driverIdentifier">Equipment driver identifier for record being created.</param>
    /// <param name="driverStateIdentifier">Driver state identifier for record being created.</param>
    /// <param name="number">Number of collection point for record being created.</param>
    /// <param name="startDate">Time when event have occurred.</param>
    /// <param name="endDate">End date for record being created. Specify this only if you associate a collection event with semantic. An example of how to do this can be found in lgk.003 driver.</param>
    /// <typeparam name="T">Type of record to return.</typeparam>
    /// <returns>created record.</returns>
    T Create<T>(Lanlafen.DORSANEX.Contracts.MachineMode mode, Guid driverIdentifier, Guid driverStateIdentifier, int number, DateTimeOffset startDate, DateTimeOffset? endDate = null) where T : class;

    /// <summary>
    /// Returns a machine mode record by id.
    /// </summary>
    /// <typeparam name="T"> Type of the result returned.</typeparam>
    /// <param name="id">Record id.</param>
    /// <returns></returns>
    T Get<T>(long id) where T : class;
  }
}
