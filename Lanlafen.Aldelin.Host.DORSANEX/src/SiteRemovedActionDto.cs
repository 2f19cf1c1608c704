namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Site remove action data transfer object
    /// </summary>
    public class SiteRemovedActionDto : SiteBaseActionDto
    {
        /// <inheritdoc/>
        public SiteRemovedActionDto(long id) : base(id)
        {
        }
    }
}
