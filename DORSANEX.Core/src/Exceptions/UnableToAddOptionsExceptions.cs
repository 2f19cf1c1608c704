/*
 * Reports adding options of a type that already exist, naming the type's short name.
 */
namespace DORSANEX.Core.Exceptions;

public class UnableToAddOptionsExceptions : Exception
{
	public UnableToAddOptionsExceptions(Type optionsType)
		: base($"Unable to add options '{optionsType.Name}'. They are already exists")
	{
	}
}
