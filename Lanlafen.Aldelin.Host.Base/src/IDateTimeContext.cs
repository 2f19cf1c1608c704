/*
 * Time-reading contracts; WithOffset exposes the same moments as DateTimeOffset values carrying
 * their UTC offset.
 */
using System;

namespace Lanlafen.Aldelin.Host.Base
{
  public interface IDateTimeContext
  {
    IDateTimeOffsetContext WithOffset { get; }

    DateTime Now { get; }

    DateTime UtcNow { get; }
  }

  public interface IDateTimeOffsetContext
  {
    DateTimeOffset Now { get; }

    DateTimeOffset UtcNow { get; }
  }
}
