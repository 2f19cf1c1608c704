/*
 * Reports updating options of a type that do not exist, naming the type's short name.
 */
namespace DORSANEX.Core.Exceptions;

public class UnableToUpdateOptionsExceptions : Exception
{
	public UnableToUpdateOptionsExceptions(Type optionsType)
		: base($"Unable to update options '{optionsType.Name}'. Such options does not exists")
	{
	}
}
