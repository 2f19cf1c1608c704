namespace Lanlafen.Aldelin.Host.Base;

/// <summary>
/// Режим выполнения операции.
/// </summary>
public enum TransactionMode
{
  /// <summary>
  /// Транзакционное выполнение операции.
  /// </summary>
  Transactionally,
  /// <summary>
  /// Без транзакции.
  /// </summary>
  NonTransactionally,
  /// <summary>
  /// Транзакционное выполнение операции с возможностью ее перезапуска.
  /// </summary>
  TransactionallyWithReprocessing
}
