namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Site change action data transfer object
    /// </summary>
    public class SiteChangedActionDto : SiteBaseActionDto
    {
        /// <inheritdoc/>
        public SiteChangedActionDto(Site site) : base(site)
        {

        }
    }
}
