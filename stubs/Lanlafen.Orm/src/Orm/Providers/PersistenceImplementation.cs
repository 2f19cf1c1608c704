// Stands in for Lanlafen.Orm.Providers.PersistenceImplementation: the handler woven key properties route
// their private setters to. The in-memory stand-in assigns keys itself on creation, so a key set is refused.
using System;

namespace Lanlafen.Orm.Providers
{
  public static class PersistenceImplementation
  {
    public static void HandleKeySet(string typeName, string fieldName)
    {
      throw new NotSupportedException($"Key field '{typeName}.{fieldName}' can't be set: keys are assigned when the entity is created.");
    }
  }
}
