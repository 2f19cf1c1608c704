using System;

namespace Lanlafen.DORSANEX.Common.Exceptions;

/// <summary>
/// Exception type for errors raised by business rules.
/// </summary>
public class BusinessException : Exception
{

    /// <summary>
    ///  Initializes a new instance of the Exception class with a specified error message.
    /// </summary>
    /// <param name="message">A message that describes the error.</param>
    public BusinessException(string message) : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the Exception class with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">A message that describes the error.</param>
    /// <param name="innerException">The exception that is the cause of the current exception.</param>
    public BusinessException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
