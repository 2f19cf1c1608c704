/*
 * Base for field descriptors: each one fixes a payload property name, the matching state field
 * name and the value's type at construction.
 */
using System;

namespace Lanlafen.DORSANEX.EventManager
{
  public abstract class EventInfoFieldDescriptor
  {
    public string Name { get; }
    public string StateFieldName { get; }
    public Type Type { get; }

    protected EventInfoFieldDescriptor(string name, string stateFieldName, Type type)
    {
      Name = name;
      StateFieldName = stateFieldName;
      Type = type;
    }
  }
}
