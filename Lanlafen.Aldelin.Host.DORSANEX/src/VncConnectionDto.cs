/*
 * Transfer models for VNC access. VncConnectionDto carries an equipment id, host, port, proxy and
 * separate view and control passwords, while VncInfo carries a name with a single password.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class VncConnectionDto
{
    public VncConnectionDto()
    {
    }
    
    /// <summary>
    /// Flattens the connection info down to the equipment's id, so Equipment must be non-null or
    /// this constructor throws.
    /// </summary>
    public VncConnectionDto(VncConnectionInfo connectionInfo)
    {
        EquipmentId = connectionInfo.Equipment.Id;
        Host = connectionInfo.Host;
        Port = connectionInfo.Port;
        ViewPassword = connectionInfo.ViewPassword;
        ControlPassword = connectionInfo.ControlPassword;
        Proxy = connectionInfo.Proxy;
    }
    
    public long EquipmentId { get; set; }
    public string Host { get; set; }
    public int Port { get; set; }
    public string ViewPassword { get; set; }
    public string ControlPassword { get; set; }
    public string Proxy { get; set; }
}
public class VncInfo
{
    public string Name { get; set; }
    public string Host { get; set; }
    public int Port { get; set; }
    public string Password { get; set; }
    public string Proxy { get; set; }
}
