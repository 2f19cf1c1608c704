/*
 * Declares an abstract exception base that subclasses create with no message, with a message, or
 * with a message and an inner exception.
 */
namespace DORSANEX.Core.Exceptions;

public abstract class BusinessException : Exception
{
    protected BusinessException()
    {
    }

    public BusinessException(string message) : base(message)
    {
    }

    public BusinessException(string message, Exception innerException): base(message, innerException)
    {
    }
}
