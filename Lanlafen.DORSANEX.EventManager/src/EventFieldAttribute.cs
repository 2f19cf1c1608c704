/*
 * Attribute that carries one name, set only through its constructor, and may appear repeatedly on
 * any target.
 */
using System;

namespace Lanlafen.DORSANEX.EventManager
{
  [AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = true)]
  public class EventFieldAttribute : Attribute
  {
    public string Name { get; private set; }

    public EventFieldAttribute(string name)
    {
      Name = name;
    }
  }
}
