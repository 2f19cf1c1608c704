/*
 * Looks up a structural unit by its id.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface IStructuralUnitService
	{
		IStructuralUnit GetStructuralUnit(long id);
	}
}
