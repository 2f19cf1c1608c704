namespace Lanlafen.DORSANEX.Grpc.Services
{
  public class GrpcServerOptions
  {
    public int Port { get; set; } = 45616;
  }
}
