namespace Lanlafen.Aldelin.Host.Base;

/// <summary>
/// Режим выполнения операции.
/// </summary>
public enum TransactionMode
{
  /// <summary>
  /// Транзакционное выполнение операции.
  /// </summary>
  Normal,
  /// <summary>
  /// Без транзакции.
  /// </summary>
  NonTransactional,
  /// <summary>
  /// Транзакционное выполнение операции с возможностью ее перезапуска.
  /// </summary>
  TransactionalWithReprocessing
}
