namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Settings for turning machine counter readings into output quantities; StateName and
  /// StateFieldName are only needed when state comes from the event hub.
  /// </summary>
  public class OutputCalcOptions
  {
    /// <summary>
    /// метод, которым надо считать
    /// </summary>
    public OutputCalcStrategy Strategy { get; set; }

    /// <summary>
    /// если у счетчика с последнего обнуления прошло это количество обновлений, то в следующем обновлении принудительно записать его значение в аутпут
    /// </summary>
    public int ResetThreshold { get; set; }

    /// <summary>
    /// передается, если надо получить состояние из хаба событий
    /// </summary>
    public string StateName { get; set; }

    /// <summary>
    /// Field to read from the state named by StateName.
    /// </summary>
    public string StateFieldName { get; set; }
  }
}
