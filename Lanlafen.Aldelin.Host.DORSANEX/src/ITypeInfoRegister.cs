/*
 * A try-pattern lookup of type info by integer type id.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface ITypeInfoRegister
{
	bool TryGetTypeInfo(int typeId, out DorsanexTypeInfo result);
}
