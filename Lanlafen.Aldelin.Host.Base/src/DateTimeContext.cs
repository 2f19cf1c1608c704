/*
 * Reads the system clock on every property access, as DateTime or, through WithOffset, as
 * DateTimeOffset. Callers share one process-wide instance via Instance, which same-assembly code
 * can replace with SetInstance.
 */
using System;

namespace Lanlafen.Aldelin.Host.Base
{
  public class DateTimeContext : IDateTimeContext
  {
    private static IDateTimeContext instance;

    public static IDateTimeContext Instance
    {
      // Built on first read if nothing was set; setting null brings back this lazy creation.
      get => instance ??= new DateTimeContext();
    }

    internal static void SetInstance(IDateTimeContext newInstance)
    {
      instance = newInstance;
    }
    
    public IDateTimeOffsetContext WithOffset { get; }

    public DateTime Now { get => DateTime.Now; }

    public DateTime UtcNow { get => DateTime.UtcNow; }

    private DateTimeContext()
    {
      WithOffset = new DateTimeOffsetContext();
    }
    private class DateTimeOffsetContext : IDateTimeOffsetContext
    {
      public DateTimeOffset Now { get => DateTimeOffset.Now; }

      public DateTimeOffset UtcNow { get => DateTimeOffset.UtcNow; }
    }
  }
}
