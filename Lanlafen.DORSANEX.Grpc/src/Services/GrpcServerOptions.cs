/*
 * Listening address and port for GrpcServer; a Port of 0 is replaced by 45616 when the server
 * starts.
 */
namespace Lanlafen.DORSANEX.Grpc.Services
{
  public class GrpcServerOptions
  {
    public int Port { get; set; } = 45616;

    /// <summary>
    /// The address the server listens on: every interface unless a setting names one.
    /// </summary>
    public string Host { get; set; } = "0.0.0.0";
  }
}
