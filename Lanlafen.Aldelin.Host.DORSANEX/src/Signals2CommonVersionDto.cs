namespace Lanlafen.Aldelin.Host.DORSANEX;

public class Signals2CommonVersionDto
{
    #region Properties

    /// <summary>
    /// This is null when no version has been set.
    /// </summary>
    public int? Version { get; set; }

    /// <summary>
    /// флаг о наличии скриптов, которым необходима перекомпиляция.
    /// </summary>
    public bool HasNeedRecompileScripts { get; set; }
   #endregion Properties
}
