using System.Net.Sockets;
using AutoMapper;
using Grpc.Core;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Grpc.Services
{
  /// <summary>
  /// Starts an equipment detection and returns at once; the progress goes to the caller's detection
  /// listener (its TCP callback port, on the address the request names or else the caller's own),
  /// one connection per new progress version, under the caller's request identifier, until every
  /// item is processed or the detection reports an error.
  /// </summary>
  public class DriverDetectionServiceGrpc(IDriverDetectionService service, IMapper mapper)
    : ProtoContracts.DriverDetectionService.DriverDetectionServiceBase
  {
    private static readonly TimeSpan ProgressPollPeriod = TimeSpan.FromSeconds(1);

    public override Task<ProtoContracts.VoidResponse> DetectEquipment(ProtoContracts.DriverDetectionServiceDetectEquipmentRequest request, ServerCallContext context)
    {
      var requestId = mapper.Map<Guid>(request.RequestId);
      var detectionId = service.StartDetection(mapper.Map<DetectRequestInfo>(request.DetectRequestInfo));
      var host = mapper.Map<string>(request.IpAddress) ?? GetPeerHost(context.Peer);

      _ = Task.Run(() => ReportProgressAsync(detectionId, requestId, host, request.CallbackPort));

      return Task.FromResult(new ProtoContracts.VoidResponse());
    }

    private async Task ReportProgressAsync(Guid detectionId, Guid requestId, string host, int port)
    {
      int? sentVersion = null;
      while (true) {
        var progress = service.GetDetectionProgress(detectionId);
        if (progress == null)
          return;
        var finished = progress.Error != null || (progress.Items?.Length > 0 && progress.Items.All(i => i.IsProcessed));
        if (progress.Version != sentVersion || finished) {
          progress.RequestId = requestId;
          using (var client = new TcpClient()) {
            await client.ConnectAsync(host, port);
            var bytes = DataContractDataSerializer.Serialize(progress);
            await client.GetStream().WriteAsync(bytes);
          }
          sentVersion = progress.Version;
        }
        if (finished)
          return;
        await Task.Delay(ProgressPollPeriod);
      }
    }

    /// <summary>
    /// The host part of a gRPC peer ("ipv4:10.0.0.5:50123", "ipv6:[::1]:50123").
    /// </summary>
    private static string GetPeerHost(string peer)
    {
      var address = peer[(peer.IndexOf(':') + 1)..];
      address = address[..address.LastIndexOf(':')];
      return address.Trim('[', ']');
    }
  }
}
