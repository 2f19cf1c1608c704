/*
 * Address and port for each external microservice the host connects to, with one nested entry per
 * service.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class MicroservicesConnectionOptions
{
    public MicroserviceConnectionOptions ToolManagement { get; set; }
    public MicroserviceConnectionOptions Messenger { get; set; }
    public MicroserviceConnectionOptions Kpi { get; set; }
    public MicroserviceConnectionOptions Vnc { get; set; }
    public MicroserviceConnectionOptions Audit { get; set; }
}
public class MicroserviceConnectionOptions
{
    public string Address { get; set; }
    public int Port { get; set; }
}
