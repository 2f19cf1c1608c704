// Stands in for the storage exceptions of Lanlafen.Orm that callers catch: the in-memory store raises
// ReferentialIntegrityException for a Deny rule and UniqueConstraintViolationException for a unique index.
using System;

namespace Lanlafen.Orm
{
  public class StorageException : Exception
  {
    public StorageExceptionInfo Info { get; }

    public StorageException(string message)
      : base(message)
    {
    }

    public StorageException(string message, StorageExceptionInfo info)
      : base(message)
    {
      Info = info;
    }
  }

  /// <summary>Where a storage rule broke: the type, the constraint (index) name and the offending value.</summary>
  public sealed class StorageExceptionInfo
  {
    public Model.TypeInfo Type { get; }

    public string Constraint { get; }

    public string Value { get; }

    internal StorageExceptionInfo(Model.TypeInfo type, string constraint, string value)
    {
      Type = type;
      Constraint = constraint;
      Value = value;
    }
  }

  public class ReferentialIntegrityException : StorageException
  {
    /// <summary>The key of the entity that could not be removed.</summary>
    public Key ReferencedObject { get; }

    /// <summary>The key of the entity whose Deny rule kept it.</summary>
    public Key ReferencingObject { get; }

    internal ReferentialIntegrityException(Entity owner, Model.FieldInfo field, Entity target)
      : base($"Referential integrity violation: '{target.Key}' is referenced by '{owner.Key}' through {field}, whose rule is Deny.",
          new StorageExceptionInfo(owner.TypeInfo, field.ToString(), target.Key.ToString()))
    {
      ReferencedObject = target.Key;
      ReferencingObject = owner.Key;
    }
  }

  public class UniqueConstraintViolationException : StorageException
  {
    internal UniqueConstraintViolationException(Model.TypeInfo type, string constraint, string value)
      : base($"Unique constraint violation: {constraint} already holds {value}.", new StorageExceptionInfo(type, constraint, value))
    {
    }
  }

  /// <summary>An error after which the whole transaction may be run again.</summary>
  public class ReprocessableException : StorageException
  {
    public ReprocessableException(string message)
      : base(message)
    {
    }
  }

  public class VersionConflictException : ReprocessableException
  {
    public VersionConflictException(string message)
      : base(message)
    {
    }
  }

  /// <summary>Thrown inside a reprocessable execution to roll its transaction back quietly.</summary>
  public class RollbackTransactionException : Exception
  {
    public RollbackTransactionException()
      : base("The transaction is rolled back on request.")
    {
    }
  }
}
