namespace DORSANEX.CommonServices.SessionExecutor
{
  /// <summary>
  /// Transaction mode.
  /// </summary>
  public enum TransactionMode
  {
    /// <summary>
    /// Action will be executed inside a transaction.
    /// </summary>
    Transactionally = 0,
    /// <summary>
    /// Action will be executed without transaction.
    /// </summary>
    NonTransactionally = 1,
    /// <summary>
    /// Action will be executed inside a transaction and can be reprocessed in case of errors.
    /// </summary>
    TransactionallyWithReprocessing = 2
  }
}
