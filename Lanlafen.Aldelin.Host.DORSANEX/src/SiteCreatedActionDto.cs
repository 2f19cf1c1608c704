namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Site creation action data transfer object
    /// </summary>
    public class SiteCreatedActionDto : SiteBaseActionDto
    {
        /// <inheritdoc/>
        public SiteCreatedActionDto(Site site): base(site)
        {

        }
    }
}
