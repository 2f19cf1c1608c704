namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Service to reload Cashe model entity in different transactions.
  /// </summary>
  public interface IProcessingProgramRecordContext
  {
    /// <summary>
    /// If record is new reloads CashModelEntity in new transaction.
    /// </summary>
    /// <param name="record"></param>
    void ReloadCacheModelEntity(ProcessingProgramRecordModel record);
  }
}
