/*
 * Contravariant contract for updating an object from a newer configuration object.
 */
namespace Lanlafen.DORSANEX.Contracts
{
    public interface IUpgradableInterface<in T>
    {
        void Upgrade(T newСonfigurationInfo);
    }
}
