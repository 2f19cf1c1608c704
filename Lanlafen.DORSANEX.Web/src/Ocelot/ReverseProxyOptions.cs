/*
 * Options holding the reverse proxy timeout, which starts at ninety seconds unless set.
 */
using System;
using DORSANEX.Core.Settings;

namespace Lanlafen.DORSANEX.Web.Ocelot
{
  public sealed class ReverseProxyOptions {
    public TimeSpan Timeout { get; set; } = DefaultTimeout;

    public static readonly TimeSpan DefaultTimeout = TimeSpan.FromSeconds(90);
  }
}
