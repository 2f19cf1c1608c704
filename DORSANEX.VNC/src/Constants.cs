using System;

namespace DORSANEX.VNC;

public static class Constants
{
  public const string ServiceName = "VNC";

  public static string FullServiceName => $"DORSANEX {ServiceName}";

  public static readonly Guid Guid = new Guid("5e2d4673-6e95-47c7-9df7-a418128a4a52");
}
