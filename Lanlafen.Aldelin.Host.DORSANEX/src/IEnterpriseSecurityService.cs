/*
 * Declares reading security settings by id and updating them from an input model.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IEnterpriseSecurityService
    {
        EnterpriseSecurityViewModel Get(long id);
        EnterpriseSecurityViewModel Update(EnterpriseSecurityInputModel dto);
    }
}
