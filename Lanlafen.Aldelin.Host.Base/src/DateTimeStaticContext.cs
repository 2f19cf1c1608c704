/*
 * Captures one moment at construction and returns it from every property, so reads never advance;
 * the parameterless constructor captures the present.
 */
using System;

namespace Lanlafen.Aldelin.Host.Base
{
  public class DateTimeStaticContext : IDateTimeContext
  {
    public IDateTimeOffsetContext WithOffset { get; }

    public DateTime Now { get; }

    public DateTime UtcNow { get; }

    public DateTimeStaticContext()
      : this(DateTimeOffset.Now)
    {
    }

    public DateTimeStaticContext(DateTimeOffset now)
    {
      WithOffset = new DateTimeOffsetContext(now);
      // LocalDateTime uses the machine's zone, not the given offset: 12:00+02:00 on a UTC machine
      // gives Now 10:00, while WithOffset.Now keeps 12:00+02:00.
      Now = now.LocalDateTime;
      UtcNow = now.UtcDateTime;
    }

    private class DateTimeOffsetContext : IDateTimeOffsetContext
    {
      public DateTimeOffset Now { get; }

      public DateTimeOffset UtcNow { get; }

      public DateTimeOffsetContext(DateTimeOffset now)
      {
        Now = now;
        UtcNow = now.ToUniversalTime();
      }
    }
  }
}
