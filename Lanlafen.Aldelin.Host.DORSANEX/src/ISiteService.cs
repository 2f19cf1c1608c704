/*
 * Creates, updates and removes sites, reads a site by id for a user SID, and finds the parent site
 * of a department.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface ISiteService
	{
		SiteModel GetFor(long id, string userSid);
		SiteModel Create(SiteModel site);
		SiteModel Update(SiteModel site);
		SiteModel Remove(long siteId);
		SiteModel GetParentSite(long departmentId);
	}
}
