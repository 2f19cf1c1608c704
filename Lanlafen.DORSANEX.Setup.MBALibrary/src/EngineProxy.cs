/*
 * Thin adapter that exposes the Burn engine's variables, logging, planning and applying through
 * interfaces, so the models can work against IEngineProxy instead of the Engine type. Variable
 * access goes through a private wrapper that forwards every read, write and lookup directly to the
 * engine's variable collections.
 */
using System;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <inheritdoc />
  public class EngineProxy : IEngineProxy, IEngineLogger
  {
    private readonly Engine engine;

    public EngineProxy(Engine engine)
    {
      this.engine = engine;
      // Created once here and reused afterwards, so every caller shares the same wrappers.
      StringVariables = new VariablesWrapper<string>(engine.StringVariables);
      NumericVariables = new VariablesWrapper<long>(engine.NumericVariables);
    }

    /// <inheritdoc />
    public IVariables<string> StringVariables { get; }

    /// <inheritdoc />
    public IVariables<long> NumericVariables { get; }

    /// <inheritdoc />
    public void Log(LogLevel logLevel, string message)
    {
      engine?.Log(logLevel, message);
    }

    /// <inheritdoc />
    public void Apply(IntPtr element)
    {
      engine?.Apply(element);
    }

    /// <inheritdoc />
    public void Plan(LaunchAction action)
    {
      engine?.Plan(action);
    }

    /// <summary>
    /// Pure forwarder: no caching, so each read reflects the engine's current value.
    /// </summary>
    private class VariablesWrapper<T> : IVariables<T>
    {
      private readonly Engine.Variables<T> variables;

      /// <inheritdoc />
      public VariablesWrapper(Engine.Variables<T> variables)
      {
        this.variables = variables;
      }

      /// <inheritdoc />
      public T this[string name]
      {
        get => variables[name];
        set => variables[name] = value;
      }

      /// <inheritdoc />
      public bool Contains(string name)
      {
        return variables.Contains(name);
      }
    }
  }
}
