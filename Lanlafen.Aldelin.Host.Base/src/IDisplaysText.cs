namespace Lanlafen.Aldelin.Host.Base
{
  /// <summary>
  /// Представляет текстовое представление объекта 
  /// </summary>
  public interface IDisplaysText
  {
    /// <summary>
    /// Получить текстовое представление объекта
    /// </summary>
    /// <returns> Текстовое представление объекта</returns>
    string GetDisplayText();
  }
}
