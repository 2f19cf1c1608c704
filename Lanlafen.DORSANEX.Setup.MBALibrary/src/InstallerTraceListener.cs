/*
 * A TraceListener that sends System.Diagnostics trace output into the installer log. Every
 * TraceEvent and TraceData overload funnels into one full overload, and TraceTransfer does the
 * same. The full overloads apply the optional Filter, then build the text. They map Critical and
 * Error to the error level, Verbose to the verbose level, and every other event type to the
 * standard level. Plain Write calls bypass the filter and always log at the standard level.
 */
using System;
using System.Diagnostics;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <summary>
  /// Перенаправляет Trace из <see cref="Trace"/> в лог установщика.
  /// </summary>
  public class InstallerTraceListener : TraceListener
  {
    private readonly Engine engine;

    /// <summary>
    /// Если <c>false</c> - метод закрыт для трассировки.
    /// </summary>
    /// <param name="source">Имя источника.</param>
    /// <param name="eventType">Тип события.</param>
    /// <param name="id">ИД события.</param>
    /// <param name="formatOrMessage">Выводимая строка или формат.</param>
    private bool ShouldTrace(TraceEventCache cache, string source, TraceEventType eventType, int id, string formatOrMessage, object[] args, object data1, object[] data)
    {
      // With no filter attached, every event passes.
      return Filter == null || Filter.ShouldTrace(cache, source, eventType, id, formatOrMessage, args, data1, data);
    }

    public override void Write(string message)
    {
      // Unfiltered, and each call becomes its own log entry, so partial writes are not joined.
      engine.Log(LogLevel.Standard, message);
    }

    public override void WriteLine(string message)
    {
      // No newline is added, because each log entry is already a separate line.
      Write(message);
    }

    public override void TraceEvent(TraceEventCache eventCache, string source,
      TraceEventType eventType, int id)
    {
      // Passes an empty message so the event still produces a log entry after filtering.
      TraceEvent(eventCache, source, eventType, id, string.Empty);
    }

    public override void TraceEvent(TraceEventCache eventCache, string source,
      TraceEventType eventType, int id, string message)
    {
      // An empty argument array makes the full overload log the message text verbatim, so braces
      // in it are not treated as format items.
      TraceEvent(eventCache, source, eventType, id, message, Array.Empty<object>());
    }

    public override void TraceEvent(TraceEventCache cache, string source,
      TraceEventType eventType, int id, string format, params object[] args)
    {
      if (!ShouldTrace(cache, source, eventType, id, format, args, null, null))
      {
        return;
      }
      // With arguments given, throws FormatException if the format has placeholders without matching arguments.
      var message = args == null || args.Length == 0 ? format : string.Format(format, args);
      switch (eventType)
      {
      case TraceEventType.Critical:
      case TraceEventType.Error:
        engine.Log(LogLevel.Error, message);
        break;
      case TraceEventType.Verbose:
        engine.Log(LogLevel.Verbose, message);
        break;
      default:
        engine.Log(LogLevel.Standard, message);
        break;
      }
    }

    public override void TraceData(TraceEventCache cache, string source,
      TraceEventType eventType, int id, object data)
    {
      // A null object becomes a one-element array holding null, which joins to an empty string.
      TraceData(cache, source, eventType, id, new[] {data});
    }

    public override void TraceData(TraceEventCache cache, string source,
      TraceEventType eventType, int id, params object[] data)
    {
      if (!ShouldTrace(cache, source, eventType, id, null, null, null, data))
      {
        return;
      }
      var message = string.Empty;
      // A null array logs an empty message at the mapped level rather than being dropped.
      if (data != null)
      {
        message = string.Join(", ", data);
      }
      switch (eventType)
      {
      case TraceEventType.Critical:
      case TraceEventType.Error:
        engine.Log(LogLevel.Error, message);
        break;
      case TraceEventType.Verbose:
        engine.Log(LogLevel.Verbose, message);
        break;
      default:
        engine.Log(LogLevel.Standard, message);
        break;
      }
    }

    public override void TraceTransfer(TraceEventCache cache, string source,
      int id, string message, Guid relatedActivityId)
    {
      // The activity id is folded into the text, and the event is logged at the standard level as
      // Information.
      TraceEvent(cache, source, TraceEventType.Information, id,
        $"{message}, relatedActivityId={relatedActivityId}");
    }

    /// <summary>
    /// Инициализирует новый экземпляр класса <see cref="InstallerTraceListener"/>.
    /// </summary>
    /// <param name="engine">Движок.</param>
    public InstallerTraceListener(Engine engine)
    {
      this.engine = engine;
    }

    /// <summary>
    /// Инициализирует новый экземпляр класса <see cref="InstallerTraceListener"/> с
    /// заданным именем.
    /// </summary>
    /// <param name="name">Имя новой подписки.</param>
    /// <param name="engine">Движок.</param>
    public InstallerTraceListener(string name, Engine engine) : base(name)
    {
      this.engine = engine;
    }
  }
}
