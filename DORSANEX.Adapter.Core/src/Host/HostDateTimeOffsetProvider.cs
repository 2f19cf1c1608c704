/*
 * Implements IDateTimeOffsetProvider by forwarding both clock reads to the shared DateTimeContext
 * singleton's WithOffset clock.
 */
using System;
using DORSANEX.Core.Services;
using Lanlafen.Aldelin.Host.Base;

namespace DORSANEX.Adapter.Core.Host;

public class HostDateTimeOffsetProvider : IDateTimeOffsetProvider
{
    /// <summary>
    /// Evaluated on every access, so nothing is cached here.
    /// </summary>
    public DateTimeOffset Now => DateTimeContext.Instance.WithOffset.Now;

    public DateTimeOffset UtcNow => DateTimeContext.Instance.WithOffset.UtcNow;
}
