// Stands in for the data-collection server's event publishing: an event of a configured driver state
// goes, with Lanlafen.DORSANEX.Grpc's GrpcEventInfoServiceClient, to every gRPC event transport the host has added (the
// host's event service, Lanlafen.DORSANEX.EventManager's GrpcEventService). With no machine behind the drivers, the events come
// from POST standin/events, each one the driver's machine answering (see Drivers.GetDriversStatus).
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Grpc.Client;
using Lanlafen.DORSANEX.Grpc.Mapping;
using Microsoft.Extensions.Options;

namespace DataCollectionServer;

public class Events(Drivers drivers, ServerSettings settings, IOptionsMonitor<GrpcClientOptions> clientOptions, ILogger<Events> logger)
{
    /// <summary>
    /// Sends the values of one driver state; returns the number of transports it went to.
    /// </summary>
    public int Emit(Guid driverIdentifier, Guid driverStateIdentifier, string[] names, object[] values)
    {
        var state = drivers.GetDriverState(driverIdentifier, driverStateIdentifier);
        if ((names?.Length ?? 0) != (values?.Length ?? 0))
            throw new ArgumentException("Names and values differ in number.");
        var eventInfo = new EventInfo
        {
            DriverIdentifier = driverIdentifier, DriverStateIdentifier = driverStateIdentifier, StateName = state.Name,
            Class = state.DeviceClass, Number = state.DeviceNumber, TimeStamp = DateTimeOffset.Now,
            Names = names ?? [], Values = values ?? [],
        };
        drivers.Answered(driverIdentifier, DateTime.Now);
        var targets = settings.GetEventTransports().OfType<GrpcEventTransportInfo>().ToArray();
        foreach (var target in targets)
            new GrpcEventInfoServiceClient(target.IpAddress, target.Port, logger, clientOptions).SendEvents([eventInfo]);
        return targets.Length;
    }
}
