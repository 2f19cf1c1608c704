namespace DORSANEX.VNC.Models;

public class VncInfo
{
  public string Name { get; set; }
  public string Host { get; set; }
  public int Port { get; set; }
  public string Password { get; set; }
  public string Proxy { get; set; }
}
