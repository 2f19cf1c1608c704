/*
 * Declares Person, a persisted ORM entity marked as a hierarchy root. Its property values are read
 * and written by field name through the base Entity's GetFieldValue and SetFieldValue.
 */
using System;
using System.Runtime.Serialization;
using Lanlafen.Orm;

public static class Model
{
  [Serializable]
  [HierarchyRoot]
  public class Person : Entity
  {
    public Person()
    {
    }

    protected Person(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    protected Person(Session session, EntityState state)
      : base(session, state)
    {
    }

    protected Person(EntityState state)
      : base(state)
    {
    }

    [Key]
    [Field]
    public int Id
    {
      get { return GetFieldValue<int>("Id"); }
      // Any assignment throws, so the key can only be given through a base constructor.
      internal set
      {
        throw new InvalidOperationException("Key property 'Id' declared in 'Person' should not have public or protected set accessor. Use base protected constructor to set Key value.");
      }
    }

    [Field]
    public string Name
    {
      get { return GetFieldValue<string>("Name"); }
      set { SetFieldValue("Name", value); }
    }
  }
}
