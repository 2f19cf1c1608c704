using System;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.IO;

namespace Lanlafen.DORSANEX.Common
{
  [SupportedOSPlatform("windows")]
  public class NetworkConnection : IDisposable
  {
    private readonly string networkName;

    public bool IsConnect { get; }

    [DllImport("mpr.dll", EntryPoint = "WNetAddConnection2")]
    [SupportedOSPlatform("windows")]
    static extern int WNetAddConnection2(NetResource lpNetResource, string lpPassword, string lpUsername, int dwFlags);

    [DllImport("mpr.dll", EntryPoint = "WNetCancelConnection2")]
    [SupportedOSPlatform("windows")]
    static extern int WNetCancelConnection2(string name, int flags, bool force);

    public NetworkConnection(string networkName, string password, string login)
    {
      this.networkName = networkName;

      NetResource netResource = new NetResource {
        dwType = ResourceType.RESOURCETYPE_ANY,
        lpRemoteName = networkName,
      };

      // Flags 0 requests no extra connection options; a nonzero return is a Win32 error code.
      int result = WNetAddConnection2(netResource, password, login, 0);

      // The Win32 error code is passed on as the exception's HResult.
      if (result != 0)
        throw new IOException("Error connecting to remote share", result);

      IsConnect = true;
    }

    ~NetworkConnection()
    {
      Dispose(false);
    }

    public void Dispose()
    {
      Dispose(true);
      // The connection is already cancelled, so the finalizer must not cancel it a second time.
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      // Force is true, so the connection is dropped even with files still open. The finalizer also
      // reaches this when the constructor threw, so only a connection this object made is cancelled.
      if (IsConnect)
        WNetCancelConnection2(networkName, 0, true);
    }
  }
}
