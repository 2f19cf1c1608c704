/*
 * Names an event type; AttributeHelper falls back to the type name without it.
 */
using System;

namespace Lanlafen.DORSANEX.EventManager
{
  [AttributeUsage(AttributeTargets.All)]
  public class EventNameAttribute : Attribute
  {
    public string Name { get; }

    public EventNameAttribute(string name)
    {
      Name = name;
    }
  }
}
