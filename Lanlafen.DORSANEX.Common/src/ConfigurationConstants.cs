using System;

namespace Lanlafen.DORSANEX.Common;

public static class ConfigurationConstants
{
    /// <summary>
    /// Default TCP port for the DORSANEX server.
    /// </summary>
    public const int DorsanexServerDefaultPort = 45616;
    public static readonly TimeSpan ResendStateDataPeriod = TimeSpan.FromMinutes(1);
}
