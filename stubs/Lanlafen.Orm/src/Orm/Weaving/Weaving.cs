// Stands in for Lanlafen.Orm.Weaving: the markers the ORM's weaver left on processed classes. The in-memory
// stand-in reads no meaning from them; woven constructors are recognised by their Initialize calls.
using System;

namespace Lanlafen.Orm.Weaving
{
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
  public sealed class EntityTypeAttribute : Attribute
  {
  }

  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
  public sealed class EntitySetTypeAttribute : Attribute
  {
  }

  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
  public sealed class StructureTypeAttribute : Attribute
  {
  }

  [AttributeUsage(AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
  public sealed class EntityInterfaceAttribute : Attribute
  {
  }
}
