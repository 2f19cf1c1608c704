/*
 * Asynchronously lists structure profile selector entries for the user given by SID.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IGetStructureProfileForUserService
    {
        Task<IEnumerable<StructureProfileSelectorViewModel>> GetAsync(string userSid, CancellationToken cancellationToken);
    }
}
