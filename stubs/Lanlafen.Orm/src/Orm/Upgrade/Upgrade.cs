// Stands in for Lanlafen.Orm.Upgrade: the upgrade handler a domain assembly may declare, the context its steps
// see and the hint types. Domain.Build runs each registered handler's steps once over the new, empty
// in-memory store; the hints are collected but there is no stored schema for them to act on.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading;
using Lanlafen.Orm.Configuration;

namespace Lanlafen.Orm.Upgrade
{
  /// <summary>Marks a type or field kept only for upgrade; the stand-in treats it as ordinary.</summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
  public sealed class RecycledAttribute : Attribute
  {
  }

  public enum UpgradeStage
  {
    Upgrading = 0,
    Final = 1,
  }

  public class UpgradeHandler
  {
    /// <summary>The context of the running domain build.</summary>
    protected UpgradeContext UpgradeContext => UpgradeContext.Current;

    /// <summary>The version of the assembly stored data is upgraded to.</summary>
    public virtual string AssemblyVersion => GetType().Assembly.GetName().Version?.ToString();

    public virtual bool CanUpgradeFrom(string oldVersion) => true;

    public virtual void OnPrepare()
    {
    }

    public virtual void OnStage()
    {
    }

    protected virtual void AddUpgradeHints(ISet<UpgradeHint> hints)
    {
    }

    protected virtual void AddAutoHints(ISet<UpgradeHint> hints)
    {
    }

    public virtual void OnBeforeExecuteActions(UpgradeActionSequence actions)
    {
    }

    public virtual void OnSchemaReady()
    {
    }

    /// <summary>Runs inside the build's system session and transaction, so seed data can be written.</summary>
    public virtual void OnUpgrade()
    {
    }

    public virtual void OnComplete(Domain domain)
    {
    }

    internal void CallAddUpgradeHints(ISet<UpgradeHint> hints) => AddUpgradeHints(hints);

    internal void CallAddAutoHints(ISet<UpgradeHint> hints) => AddAutoHints(hints);
  }

  /// <summary>What the upgrade steps of a domain build share.</summary>
  public sealed class UpgradeContext
  {
    private static readonly AsyncLocal<UpgradeContext> current = new AsyncLocal<UpgradeContext>();

    public static UpgradeContext Current => current.Value;

    public static UpgradeContext Demand() => Current ?? throw new InvalidOperationException("No domain upgrade is running.");

    public DomainConfiguration Configuration { get; }

    /// <summary>The configured mode; the in-memory store is always new, so every mode builds it from nothing.</summary>
    public DomainUpgradeMode UpgradeMode => Configuration.UpgradeMode;

    public UpgradeStage Stage => UpgradeStage.Final;

    internal ISet<UpgradeHint> Hints { get; } = new HashSet<UpgradeHint>();

    /// <summary>The model stored by an earlier run; the in-memory store never has one.</summary>
    public Model.Stored.StoredDomainModel ExtractedDomainModel => null;

    /// <summary>The system session of the build, open while OnUpgrade runs.</summary>
    public Session Session { get; internal set; }

    public DbConnection Connection => throw new NotSupportedException("The in-memory store has no database connection.");

    public DbTransaction Transaction => throw new NotSupportedException("The in-memory store has no database transaction.");

    internal UpgradeContext(DomainConfiguration configuration)
    {
      Configuration = configuration;
    }

    internal IDisposable Activate()
    {
      var previous = current.Value;
      current.Value = this;
      return new Restore(() => current.Value = previous);
    }

    private sealed class Restore : IDisposable
    {
      private Action action;

      public Restore(Action action) => this.action = action;

      public void Dispose()
      {
        action?.Invoke();
        action = null;
      }
    }
  }

  /// <summary>The schema actions of an upgrade stage; the in-memory store has none.</summary>
  public sealed class UpgradeActionSequence : List<object>
  {
  }

  public abstract class UpgradeHint
  {
  }

  public sealed class RenameTypeHint : UpgradeHint
  {
    public string OldType { get; }

    public Type NewType { get; }

    public RenameTypeHint(string oldType, Type newType)
    {
      OldType = oldType;
      NewType = newType;
    }
  }

  public sealed class RemoveTypeHint : UpgradeHint
  {
    public string Type { get; }

    public RemoveTypeHint(string type)
    {
      Type = type;
    }
  }

  public sealed class RenameFieldHint : UpgradeHint
  {
    public Type TargetType { get; }

    public string OldFieldName { get; }

    public string NewFieldName { get; }

    public RenameFieldHint(Type targetType, string oldFieldName, string newFieldName)
    {
      TargetType = targetType;
      OldFieldName = oldFieldName;
      NewFieldName = newFieldName;
    }
  }

  public sealed class RemoveFieldHint : UpgradeHint
  {
    public string Type { get; }

    public string Field { get; }

    public RemoveFieldHint(string type, string field)
    {
      Type = type;
      Field = field;
    }

    public RemoveFieldHint(Type type, string field)
      : this(type.FullName, field)
    {
    }
  }

  public sealed class ChangeFieldTypeHint : UpgradeHint
  {
    public Type Type { get; }

    public string FieldName { get; }

    public ChangeFieldTypeHint(Type type, string fieldName)
    {
      Type = type;
      FieldName = fieldName;
    }
  }

  public sealed class MoveFieldHint : UpgradeHint
  {
    public string SourceType { get; }

    public string SourceField { get; }

    public Type TargetType { get; }

    public string TargetField { get; }

    public MoveFieldHint(string sourceType, string sourceField, Type targetType, string targetField)
    {
      SourceType = sourceType;
      SourceField = sourceField;
      TargetType = targetType;
      TargetField = targetField;
    }

    public MoveFieldHint(Type sourceType, string sourceField, Type targetType, string targetField)
      : this(sourceType.FullName, sourceField, targetType, targetField)
    {
    }
  }
}
