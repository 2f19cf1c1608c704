/*
 * Thrown by MSDIScopeValidator when the current provider is the root DI scope.
 */
namespace DORSANEX.Core.Exceptions;

public class RootScopeException : Exception
{
	public RootScopeException() : base("Invalid service resolution. Service was initialized inside of root scope, but it should not")
  {
  }
}
