/*
 * Exception type that only passes its message on to Exception.
 */
using System;

namespace Lanlafen.DORSANEX.Contracts
{
  public class EventValueException : Exception
  {
    public EventValueException(string message)
      : base(message)
    {
    }
  }
}
