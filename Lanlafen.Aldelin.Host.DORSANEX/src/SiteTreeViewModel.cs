/*
 * Site node in which only the constructor taking a Site sets SiteId, so the other two constructors
 * leave it at 0.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SiteTreeViewModel : BaseEnterpriseTreeViewModel
{
    public long SiteId { get; set; }

    // Constructors
    public SiteTreeViewModel(Site site) : base(site.Id, site.Name, ElementTypesOfEnterprise.Site)
    {
        SiteId = site.Id;
    }

    // Constructors
    public SiteTreeViewModel(long id, string name) : base(id, name, ElementTypesOfEnterprise.Site)
    {
    }

    // Constructors
    public SiteTreeViewModel()
    {
    }
}
