namespace Lanlafen.DORSANEX.Setup.MBALibrary;

/// <summary>
/// Базовый класс для параметров подключения к бд.
/// </summary>
public abstract class DatabaseSettings
{
  /// <summary>
  /// Создать клон текущего состояния.
  /// </summary>
  /// <returns>Копия текущего состояния.</returns>
  public abstract DatabaseSettings Clone();

  /// <summary>
  /// Проверить корректность параметров.
  /// </summary>
  /// <returns>true, если параметры корректны, иначе false.</returns>
  public virtual bool IsValid() => true;
}
