/*
 * Declares enterprise operations: a per-user typed lookup by id, plus create, update and remove,
 * each returning the model.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IEnterpriseService
    {
        T GetFor<T>(long id, string userSid);

        EnterpriseModel Create(EnterpriseModel enterpriseModel);

        EnterpriseModel Update(EnterpriseModel enterpriseModel);

        EnterpriseModel Remove(long enterpriseId);
    }
}
