/*
 * Serves the list of event transports and the add and remove commands over gRPC. It maps between
 * protobuf messages and contract types with the injected mapper and delegates each call to
 * IEventTransportService.
 */
using AutoMapper;
using Grpc.Core;
using Lanlafen.DORSANEX.Contracts;
using IEventTransportService = Lanlafen.DORSANEX.Contracts.IEventTransportService;

namespace Lanlafen.DORSANEX.Grpc.Services
{
  public class EventTransportServiceGrpc(IEventTransportService service, IMapper mapper)
    : ProtoContracts.EventTransportService.EventTransportServiceBase
  {
    public override Task<ProtoContracts.EventTransportServiceGetEventTransportsResponse> GetEventTransports(ProtoContracts.EventTransportServiceGetEventTransportsRequest request, ServerCallContext context)
    {
      EventTransportInfo[] eventTransports = service.GetEventTransports();

      // Each transport is mapped to an EventTransportInfoOneOf message, and the collection
      // initializer appends them to the read-only Result field.
      return Task.FromResult(new ProtoContracts.EventTransportServiceGetEventTransportsResponse { Result =
      {
        mapper.Map<Google.Protobuf.Collections.RepeatedField<ProtoContracts.EventTransportInfoOneOf>>(eventTransports)
      } });
    }

    public override Task<ProtoContracts.VoidResponse> AddEventTransport(ProtoContracts.EventTransportServiceAddEventTransportRequest request, ServerCallContext context)
    {
      service.AddEventTransport(mapper.Map<EventTransportInfo>(request.EventTransportInfo));

      return Task.FromResult(new ProtoContracts.VoidResponse());
    }

    public override Task<ProtoContracts.VoidResponse> RemoveEventTransport(ProtoContracts.EventTransportServiceRemoveEventTransportRequest request, ServerCallContext context)
    {
      // Only the identifier is sent, and the mapper converts it to a Guid before the service
      // removes the transport.
      service.RemoveEventTransport(mapper.Map<Guid>(request.EventTransportIdentifier));

      return Task.FromResult(new ProtoContracts.VoidResponse());
    }
  }
}
