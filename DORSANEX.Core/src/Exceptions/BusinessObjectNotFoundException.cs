/*
 * Abstract base for business errors about an object that cannot be found; subclasses supply the
 * message.
 */
namespace DORSANEX.Core.Exceptions;

public abstract class BusinessObjectNotFoundException : BusinessException
{
	public BusinessObjectNotFoundException(long objectId, string message)
      : base(message)
  {
  }

  public BusinessObjectNotFoundException(string message)
    : base(message)
  {
  }
}
