using System.Collections.Generic;
using System.Globalization;
using Lanlafen.DORSANEX.Setup.MBALibrary;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SetupMBA.Tests;

/// <summary>
/// Engine variables in memory, one namespace for text and numbers as in Burn: a number reads back
/// as text, setting null clears the variable, and reading an unknown variable throws.
/// </summary>
internal sealed class TestEngine : IEngineProxy
{
  private readonly Dictionary<string, object> values = new();

  public TestEngine()
  {
    StringVariables = new Variables<string>(values, x => x?.ToString());
    NumericVariables = new Variables<long>(values, x => System.Convert.ToInt64(x, CultureInfo.InvariantCulture));
  }

  public List<string> Errors { get; } = new();

  public IVariables<string> StringVariables { get; }

  public IVariables<long> NumericVariables { get; }

  public void Log(LogLevel level, string message)
  {
    if (level == LogLevel.Error)
      Errors.Add(message);
  }

  public void Apply(System.IntPtr element) { }

  public void Plan(LaunchAction action) { }

  private sealed class Variables<T>(Dictionary<string, object> values, System.Func<object, T> read) : IVariables<T>
  {
    public T this[string name]
    {
      get => read(values[name]);
      set
      {
        if (value is null)
          values.Remove(name);
        else
          values[name] = value;
      }
    }

    public bool Contains(string name) => values.ContainsKey(name);
  }
}
