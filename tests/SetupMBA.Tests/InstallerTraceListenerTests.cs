using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using Lanlafen.DORSANEX.Setup.MBALibrary;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace SetupMBA.Tests;

/// <summary>
/// Trace output reaching the installer log through Burn's engine, as BootstrapApplication adds the
/// listener at start.
/// </summary>
public class InstallerTraceListenerTests
{
  /// <summary>Burn's native engine; only its Log calls are recorded.</summary>
  public class EngineLog : DispatchProxy
  {
    public List<(LogLevel Level, string Message)> Entries { get; } = new();

    protected override object Invoke(MethodInfo targetMethod, object[] args)
    {
      if (targetMethod.Name == nameof(IBootstrapperEngine.Log))
        Entries.Add(((LogLevel)args[0], (string)args[1]));
      return targetMethod.ReturnType.IsValueType && targetMethod.ReturnType != typeof(void)
        ? Activator.CreateInstance(targetMethod.ReturnType)
        : null;
    }
  }

  [Fact]
  public void PlainMessagesWithBracesAreLogged()
  {
    var native = DispatchProxy.Create<IBootstrapperEngine, EngineLog>();
    var engine = (Engine)Activator.CreateInstance(typeof(Engine), BindingFlags.Instance | BindingFlags.NonPublic, null,
      new object[] { native }, null);
    var listener = new InstallerTraceListener(engine);
    var log = ((EngineLog)(object)native).Entries;

    // What Trace.TraceError(message) hands each listener, e.g. BootstrapApplication's report of an
    // unhandled exception whose message names a package code.
    listener.TraceEvent(null, "setup", TraceEventType.Error, 0, "Package {5D3F0C2A-0B1E-4C8D-9A7F-2E6B1C4D8A90} failed");
    listener.TraceTransfer(null, "setup", 0, "Settings {\"port\": 5880}", Guid.Empty);
    listener.TraceEvent(null, "setup", TraceEventType.Information, 0, "Port {0} of {1}", 5880, "Audit");

    Assert.Equal(new[]
    {
      (LogLevel.Error, "Package {5D3F0C2A-0B1E-4C8D-9A7F-2E6B1C4D8A90} failed"),
      (LogLevel.Standard, "Settings {\"port\": 5880}, relatedActivityId=00000000-0000-0000-0000-000000000000"),
      (LogLevel.Standard, "Port 5880 of Audit"),
    }, log);
  }
}
