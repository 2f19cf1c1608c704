namespace Lanlafen.DORSANEX.Web
{
    /// <summary>
    /// Marks the web host's own assembly for AddApplicationPart, so controllers written in this
    /// assembly are served beside those of the host libraries.
    /// </summary>
    public abstract class ControllerTemplate
    {
    }
}
