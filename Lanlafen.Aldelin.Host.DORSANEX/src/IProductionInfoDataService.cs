namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Service that provide information about job/technology/control programs and products
  /// </summary>
  public interface IProductionInfoDataService
  {
    /// <summary>
    /// Get planned duration for technology stage. 
    /// </summary>
    /// <param name="stage">Technology stage entity object.</param>
    /// <param name="cycleCount">Count of cycles to collect.</param>
    /// <returns>Time span model.</returns>
    TimeSpan GetPlannedDuration(TechnologyStage stage, long cycleCount);

    /// <summary>
    /// Get planned duration for specific cycle runs at specific equipment.
    /// </summary>
    /// <param name="job">Job object.</param>
    /// <param name="equipment">Current equipment. Utility parameter.</param>
    /// <returns>Time span object.</returns>
    public TimeSpan GetPlannedDuration(Job job, Equipment equipment);

    /// <summary>
    /// Get planned duration for specific job run.
    /// </summary>
    /// <param name="cycleRun">JobCycleRun object.</param>
    /// <returns>Time span object.</returns>
    public TimeSpan GetPlannedDuration(JobCycleRun cycleRun);

    /// <summary>
    /// Get planned duration for specific job operation run.
    /// </summary>
    /// <param name="operationRun">JobOperationRun object</param>
    /// <returns>Time span object.</returns>
    public TimeSpan GetPlannedDuration(JobOperationRun operationRun);

    /// <summary>
    /// Get planned duration for specific count at specific equipment.
    /// </summary>
    /// <param name="technologyStage">Technology stage entity object.</param>
    /// <param name="count">Count of cycles to execute.</param>
    /// <param name="equipment">Current equipment.</param>
    /// <returns>Time span model.</returns>
    TimeSpan GetPlannedDuration(TechnologyStage technologyStage, decimal count, Equipment equipment);

    /// <summary>
    /// Returns duration for the time of start.
    /// </summary>
    /// <param name="technologyStage">Technology stage for which to calculate duration.</param>
    /// <param name="count">Number of passes.</param>
    /// <param name="equipment">Equipment for which to calculate the time.</param>
    /// <param name="plannedStart">Start of day for the calculation of the duration.</param>
    /// <returns>TimeSpan.</returns>
    TimeSpan GetPlannedDurationAt(TechnologyStage technologyStage, decimal count, Equipment equipment, DateTimeOffset plannedStart);

    /// <summary>
    /// Gets actual duration (for any equipment) for jobs.
    /// </summary>
    /// <param name="job">Job entity object.</param>
    public TimeSpan GetActualDuration(Job job);

    /// <summary>
    /// Get actual duration (for any) for job cycle run.
    /// </summary>
    /// <param name="cycleRun">Current job cycle run entity object.</param>
    /// <returns>Time span object.</returns>
    public TimeSpan GetActualDuration(JobCycleRun cycleRun);

    /// <summary>
    /// Get actual duration (for any) for job operation run.
    /// </summary>
    /// <param name="operationRun">JobOperationRun entity object.</param>
    /// <returns>Time span object.</returns>
    public TimeSpan GetActualDuration(JobOperationRun operationRun);

    /// <summary>
    /// Get actual duration to cycle run.
    /// </summary>
    /// <param name="cycleRun">JobCycleRun entity object.</param>
    /// <param name="dateTimeContext">DateTime context.</param>
    /// <returns>TimeSpan model.</returns>
    public TimeSpan GetActualDuration(JobCycleRun cycleRun, DateTimeOffset dateTimeContext);

    /// <summary>
    /// Get actual duration to operation run.
    /// </summary>
    /// <param name="operationRun">JobOperationRun entity object.</param>
    /// <param name="dateTimeContext">DateTime context.</param>
    /// <returns>TimeSpan model.</returns>
    public TimeSpan GetActualDuration(JobOperationRun operationRun, DateTimeOffset dateTimeContext);

    /// <summary>
    /// Get actual duration to operator equipment context.
    /// </summary>
    /// <param name="operationRunPeriod">JobRunPeriod entity object.</param>
    /// <returns>TimeSpan model.</returns>
    public TimeSpan GetActualDuration(JobRunPeriod operationRunPeriod);

    /// <summary>
    /// Get actual duration to operator equipment context.
    /// </summary>
    /// <param name="operationRunPeriod">JobRunPeriod entity object.</param>
    /// <param name="dateTimeContext">DateTime context.</param>
    /// <returns>TimeSpan model.</returns>
    public TimeSpan GetActualDuration(JobRunPeriod operationRunPeriod, DateTimeOffset dateTimeContext);

    /// <summary>
    /// Get cycles count to technology stage on equipment.
    /// </summary>
    /// <param name="technologyStage">Technology stage entity object.</param>
    /// <param name="equipment">Current equipment entity object.</param>
    /// <returns>Cycle quantity.</returns>
    int GetCycleQuantity(TechnologyStage technologyStage, Equipment equipment);
  }
}
