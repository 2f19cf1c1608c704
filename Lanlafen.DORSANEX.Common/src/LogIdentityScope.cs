using System.Collections.Generic;
using DORSANEX.Core.Logging;

namespace Lanlafen.DORSANEX.Common
{
  /// <summary>
  /// Describes a log identity saved into the scope.
  /// </summary>
  public class LogIdentityScope : LogScope
  {
    private readonly string identity;

    /// <summary>
    /// Identity scope name.
    /// </summary>
    public const string ScopeName = "LogIdentity";

    /// <inheritdoc />
    public override Dictionary<string, object> GetScope() => new() {{ScopeName, identity}};

    /// <summary>
    /// Initializes an instance of the <see cref="LogIdentityScope" /> class.
    /// </summary>
    /// <param name="identity">Logging identity scope.</param>
    public LogIdentityScope(string identity)
    {
      this.identity = identity;
    }
  }
}
