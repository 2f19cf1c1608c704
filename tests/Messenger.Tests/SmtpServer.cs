using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using MimeKit;

namespace Messenger.Tests;

/// <summary>
/// Debian's aiosmtpd (package python3-aiosmtpd) on 127.0.0.1, keeping each mail it takes in a
/// Maildir of its own.
/// </summary>
public sealed class SmtpServer : IDisposable
{
    private readonly Process process;
    private readonly string maildir = Directory.CreateTempSubdirectory("messenger-smtp").FullName;

    public int Port { get; }

    public SmtpServer()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();

        process = Process.Start(new ProcessStartInfo("/usr/bin/python3",
            ["-m", "aiosmtpd", "-n", "-l", $"127.0.0.1:{Port}", "-c", "aiosmtpd.handlers.Mailbox", Path.Combine(maildir, "mail")])
        {
            RedirectStandardError = true,
            RedirectStandardOutput = true
        })!;

        var deadline = DateTime.UtcNow.AddSeconds(20);
        while (true)
        {
            try
            {
                using var client = new TcpClient();
                client.Connect(IPAddress.Loopback, Port);
                return;
            }
            catch (SocketException) when (DateTime.UtcNow < deadline && !process.HasExited)
            {
                Thread.Sleep(200);
            }
        }
    }

    public MimeMessage[] Messages() => Directory.Exists(Path.Combine(maildir, "mail", "new"))
        ? Directory.GetFiles(Path.Combine(maildir, "mail", "new")).Select(x => MimeMessage.Load(x)).ToArray()
        : [];

    public void Dispose()
    {
        if (!process.HasExited)
            process.Kill();
        process.Dispose();
        Directory.Delete(maildir, true);
    }
}
