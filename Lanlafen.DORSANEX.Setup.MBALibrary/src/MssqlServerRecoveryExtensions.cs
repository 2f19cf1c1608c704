using System;

namespace Lanlafen.DORSANEX.Setup.MBALibrary;

/// <summary>
/// Расширение для работы с <see cref="RecoveryModel"/>.
/// </summary>
public static class MssqlServerRecoveryExtensions
{
  /// <summary>
  /// Получить странку по модели.
  /// </summary>
  /// <param name="recovery">Модель.</param>
  /// <returns>Строковое представление.</returns>
  /// <exception cref="ArgumentOutOfRangeException">Не поддерживаемая модель.</exception>
  public static string GetString(this RecoveryModel recovery)
  {
    // Returns the keyword spelling used by SQL Server RECOVERY options.
    switch (recovery)
    {
      case RecoveryModel.Simple:
        return "SIMPLE";
      case RecoveryModel.Full:
        return "FULL";
      case RecoveryModel.BulkLogged:
        return "BULK_LOGGED";
      default:
        throw new ArgumentOutOfRangeException(nameof(recovery), recovery, null);
    }
  }

  /// <summary>
  /// Получить модель по странке.
  /// </summary>
  /// <param name="str">Строка.</param>
  /// <returns>Модель.</returns>
  /// <exception cref="ArgumentOutOfRangeException">Не поддерживаемая модель.</exception>
  public static RecoveryModel GetValue(string str)
  {
    // Matching is exact and case-sensitive, so "simple" throws.
    switch (str)
    {
      case "SIMPLE":
        return RecoveryModel.Simple;
      case "FULL":
        return RecoveryModel.Full;
      case "BULK_LOGGED":
        return RecoveryModel.BulkLogged;
      default:
        throw new ArgumentOutOfRangeException(nameof(str), str, null);
    }
  }
}
