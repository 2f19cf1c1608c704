using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Microsoft.Extensions.DependencyInjection;

namespace DORSANEX.VNC.Services;

public class VncSettingsService
{
  private bool _initialized;
  private string   host;
  private Guid     id;

  /// <summary>
  /// Counts as initialized once Initialize ran or a host was loaded from disk.
  /// </summary>
  public bool IsInitialized => _initialized || !string.IsNullOrEmpty(host);

  public void Initialize(string host)
  {
    _initialized = true;
    Host = host;
  }
  
  public string Host
  {
    get => host;
    // Setters save only on change, so writing the same value does not touch the file.
    internal set
    {
      if (host != value)
      {
        host = value;
        SaveSettings();
      }
    }
  }

  public Guid Id
  {
    get => id;
    internal set
    {
      if (id != value)
      {
        id = value;
        SaveSettings();
      }
    }
  }

  /// <summary>
  /// File layout: 16 bytes of Guid followed by the host as UTF-8 with no length prefix. A file
  /// shorter than 16 bytes makes the Guid constructor throw, and both values are reset.
  /// </summary>
  public VncSettingsService()
  {
    host = string.Empty;
    id = Guid.Empty;
    var configFile = GetConfigPath();
    try
    {
      if (File.Exists(configFile))
      {
        var buffer = File.ReadAllBytes(configFile);
        id = new Guid(buffer.Take(16).ToArray());
        try
        {
          host = Encoding.UTF8.GetString(buffer, 16, buffer.Length - 16);
        }
        catch(Exception)
        {
          host = string.Empty;
        }
      }
    }
    catch(Exception)
    {
      host = string.Empty;
      id = Guid.Empty;
    }
  }

  private static string GetConfigPath()
  {
    // This path differs from the JSON config path in startup; the two are separate files.
    return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "X-tensive/Dorsanex.Vnc.config");
  }

  private void SaveSettings()
  {
    var configFile = GetConfigPath();
    var file = new FileInfo(configFile);
    if (file.Directory?.Exists == false)
      file.Directory.Create();

    // Rewrites the whole file each time; an empty host leaves just the 16 Guid bytes.
    using (var fs = File.Create(file.FullName))
    {
      fs.Write(id.ToByteArray(), 0, 16);

      if (!string.IsNullOrEmpty(host))
      {
        var buff = Encoding.UTF8.GetBytes(host);
        fs.Write(buff, 0, buff.Length);
      }
    }
  }
}
