using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

namespace Kpi.Tests;

/// <summary>
/// The InfluxDB 2 stand-in (stubs/InfluxDB) started from its build output, on 127.0.0.1.
/// </summary>
public sealed class InfluxServer : IDisposable
{
    private readonly Process process;

    public string Address { get; }

    public const string Token = "kpi-token";

    public InfluxServer()
    {
        var bin = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd('/'));
        var root = bin.Parent!.Parent!.Parent!.Parent!.Parent!.FullName;
        var dll = Path.Combine(root, "stubs", "InfluxDB", "bin", bin.Parent.Name, bin.Name, "InfluxDB.dll");
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Address = $"http://127.0.0.1:{port}";
        process = Process.Start(new ProcessStartInfo("dotnet",
            $"\"{dll}\" --urls {Address} --Influx:Organization=kpi --Influx:Token={Token} --Influx:User=kpi --Influx:Password=secret")
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true
        })!;
        using var client = new HttpClient();
        for (var i = 0; i < 100; i++)
        {
            try
            {
                if (client.GetAsync(Address + "/health").Result.IsSuccessStatusCode)
                    return;
            }
            catch (Exception)
            {
                Thread.Sleep(100);
            }
        }
        throw new InvalidOperationException("The InfluxDB stand-in did not start: " + process.StandardError.ReadToEnd());
    }

    public void Dispose()
    {
        process.Kill();
        process.WaitForExit();
        process.Dispose();
    }
}
