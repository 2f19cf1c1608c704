namespace DORSANEX.VNC.Models;
public class VncConnectionInfo
{
  public string Url { get; set; }
  public string Name { get; set; }
  public bool IsViewOnly { get; set; }
  public string Password { get; set; }
}
