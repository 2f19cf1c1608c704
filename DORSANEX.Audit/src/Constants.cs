using System;

namespace DORSANEX.Audit;

public static class Constants
{
    /// <summary>
    /// Names the service folder (settings, licence) and the log folder.
    /// </summary>
    public static string FullServiceName => "DORSANEX Audit";

    /// <summary>
    /// Identifies the service in its descriptor; it must not change between versions.
    /// </summary>
    public static readonly Guid Guid = new Guid("6b0d3f4e-2c71-4f5a-9d8e-a41c7e93b2d5");
}
