// Stands in for Lanlafen.Orm.Configuration (DomainConfiguration, SessionConfiguration and their enums) and
// Lanlafen.Orm.ConnectionInfo and DomainUpgradeMode. The in-memory store keeps the connection data only to report it back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using IsolationLevel = System.Transactions.IsolationLevel;

namespace Lanlafen.Orm
{
  /// <summary>Provider name and connection string (or URL) of the storage; the in-memory store only reports them.</summary>
  public sealed class ConnectionInfo
  {
    public string Provider { get; }

    public string ConnectionString { get; }

    public string ConnectionUrl { get; }

    public ConnectionInfo(string provider, string connectionString)
    {
      Provider = provider;
      ConnectionString = connectionString;
    }

    public ConnectionInfo(string connectionUrl)
    {
      ConnectionUrl = connectionUrl;
      var colon = connectionUrl?.IndexOf("://", StringComparison.Ordinal) ?? -1;
      Provider = colon > 0 ? connectionUrl.Substring(0, colon) : null;
    }

    public override string ToString() => ConnectionUrl ?? $"{Provider}: {ConnectionString}";
  }

  public enum DomainUpgradeMode
  {
    Default = 0,
    Validate = 1,
    Recreate = 2,
    Perform = 3,
    PerformSafely = 4,
  }
}

namespace Lanlafen.Orm.Configuration
{
  [Flags]
  public enum SessionOptions
  {
    Default = 1,
    ServerProfile = 2,
    ClientProfile = 4,
    Discriminated = 8,
  }

  public enum SessionType
  {
    User = 0,
    System = 1,
  }

  public enum ReaderPreloadingPolicy
  {
    Default = 0,
    NoLazyLoading = 2,
  }

  public class DomainConfiguration
  {
    public string Name { get; set; } = string.Empty;

    public ConnectionInfo ConnectionInfo { get; set; }

    public DomainUpgradeMode UpgradeMode { get; set; } = DomainUpgradeMode.Default;

    public DomainTypeRegistry Types { get; } = new DomainTypeRegistry();

    public SessionConfigurationCollection Sessions { get; } = new SessionConfigurationCollection();

    public DomainConfiguration()
    {
    }

    public DomainConfiguration(string provider, string connectionString)
    {
      ConnectionInfo = new ConnectionInfo(provider, connectionString);
    }

    public DomainConfiguration(string connectionUrl)
    {
      ConnectionInfo = new ConnectionInfo(connectionUrl);
    }
  }

  /// <summary>The types a domain stores; registering an assembly registers every type in it.</summary>
  public sealed class DomainTypeRegistry : IEnumerable<Type>
  {
    private readonly List<Type> types = new List<Type>();
    private readonly HashSet<Type> known = new HashSet<Type>();
    private readonly List<Assembly> assemblies = new List<Assembly>();

    /// <summary>Assemblies of the registered types, in order of registration.</summary>
    public IEnumerable<Assembly> Assemblies => types.Select(t => t.Assembly).Distinct();

    public void Register(Assembly assembly)
    {
      if (assembly == null)
        throw new ArgumentNullException(nameof(assembly));
      if (assemblies.Contains(assembly))
        return;
      assemblies.Add(assembly);
      foreach (var type in assembly.GetTypes())
        Register(type);
    }

    public void Register(Type type)
    {
      if (type == null)
        throw new ArgumentNullException(nameof(type));
      if (known.Add(type))
        types.Add(type);
    }

    public bool Contains(Type type) => known.Contains(type);

    /// <summary>The registered entity and structure classes.</summary>
    public IEnumerable<Type> PersistentTypes => types.Where(t => typeof(Persistent).IsAssignableFrom(t));

    public IEnumerator<Type> GetEnumerator() => types.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }

  public class SessionConfiguration
  {
    public string Name { get; }

    public SessionOptions Options { get; set; }

    public int? DefaultCommandTimeout { get; set; }

    public IsolationLevel DefaultIsolationLevel { get; set; } = IsolationLevel.RepeatableRead;

    public ReaderPreloadingPolicy ReaderPreloading { get; set; }

    /// <summary>Kept only to report back: the in-memory store sends no batches.</summary>
    public int BatchSize { get; set; }

    /// <summary>Kept only to report back: the in-memory store saves changes as they are made.</summary>
    public int EntityChangeRegistrySize { get; set; }

    public ConnectionInfo ConnectionInfo { get; set; }

    public SessionConfiguration(string name)
      : this(name, SessionOptions.Default)
    {
    }

    public SessionConfiguration(string name, SessionOptions options)
    {
      Name = name;
      Options = options;
    }

    public SessionConfiguration Clone() => (SessionConfiguration)MemberwiseClone();
  }

  public sealed class SessionConfigurationCollection : IEnumerable<SessionConfiguration>
  {
    private readonly List<SessionConfiguration> items = new List<SessionConfiguration>();
    private SessionConfiguration fallback;

    public void Add(SessionConfiguration configuration) => items.Add(configuration);

    public SessionConfiguration this[string name] => items.FirstOrDefault(c => c.Name == name);

    /// <summary>The session configuration named "Default", or a default one.</summary>
    public SessionConfiguration Default => this["Default"] ?? (fallback ??= new SessionConfiguration("Default"));

    public SessionConfiguration System => this["System"];

    public IEnumerator<SessionConfiguration> GetEnumerator() => items.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}
