using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Информация о подходящей версии управляющей программы.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class SuitableControlProgramVersionInfo
  {
    /// <summary>
    /// Идентификатор версии.
    /// </summary>
    public long VersionId { get; set; }

    /// <summary>
    /// Идентифкатор управляющей программы.
    /// </summary>
    public long ControlProgramId { get; set; }

    /// <summary>
    /// Название управляющей программы.
    /// </summary>
    public string Name { get; set; } = null!;

    /// <summary>
    /// Номер версии управляющей программы.
    /// </summary>
    public int VersionNumber { get; set; }
  }
}
