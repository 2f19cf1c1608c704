using Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Service that are executing tasks with <see cref="ProductionConfirmData"/>
  /// </summary>
  public interface IProductionConfirmDataService
  {
    /// <summary>
    /// Confirms normative production
    /// </summary>
    /// <param name="equipment">Equipment</param>
    /// <param name="channel">Channel number</param>
    /// <param name="processingProgram">Processing program of equipment which belongs to the processing program model</param>
    /// <param name="quantity"><see cref="Quantity"/>Quantity model</param>
    /// <param name="timeStamp">Time</param>
    /// <param name="normalizedDuration">normalized duration</param>
    /// <param name="full">Full duration</param>
    void ConfirmNormativeProduction(Equipment equipment, int channel, ProcessingProgramRecord processingProgram, Quantity quantity, DateTimeOffset timeStamp, TimeSpan normalizedDuration, TimeSpan full);
    
    /// <summary>
    /// Returns all quantities
    /// </summary>
    public IQueryable<ProductionConfirmRecordQuantity> GetQuantityQuery();

    /// <summary>
    /// Gets production confirm
    /// </summary>
    /// <param name="equipmentId">Equipment identifier.</param>
    /// <param name="channel">The channel number connected to equipment</param>
    /// <param name="from">Time from</param>
    /// <param name="until">Time until</param>
    /// <returns>All confirmed production records without <see cref="ProductionConfirmRecord.Quantities"/>.</returns>
    public List<ProductionConfirmRecordModel> Get(long equipmentId, int channel, DateTimeOffset from, DateTimeOffset until);
    
    /// <summary>
    /// Gets production confirm
    /// </summary>
    /// <param name="equipmentId">Equipment identifier.</param>
    /// <param name="channel">The channel number connected to equipment</param>
    /// <param name="from">Time from</param>
    /// <param name="until">Time until</param>
    /// <param name="cancellationToken"></param>
    /// <returns>All confirmed production records without <see cref="ProductionConfirmRecord.Items"/>.</returns>
    public Task<IReadOnlyList<ProductionConfirmRecordModel>> GetAsync(long equipmentId, int channel, DateTimeOffset from, DateTimeOffset until, CancellationToken cancellationToken);

    /// <summary>
    /// Gets all production confirm records
    /// </summary>
    /// <returns>All confirmed production records</returns>
    public IQueryable<ProductionConfirmRecord> Get();

    /// <summary>
    /// Gets all production confirm records
    /// </summary>
    /// <returns>All confirmed production records</returns>
    public IQueryable<ProductionConfirmRecord> GetAll();

    /// <summary>
    /// Stops to collect program normative production
    /// </summary>
    /// <param name="programRecordId">Identifier of program work</param>
    /// <returns>Task</returns>
    public Task StopCollectingNormativeProductionAsync(long programRecordId);

    /// <summary>
    /// Starts to collect program normative production
    /// </summary>
    /// <param name="programRecordId">Identifier of program work</param>
    public void StartCollectingNormativeProduction(long programRecordId);
  }
}
