using DORSANEX.Core.Pipeline;
using DORSANEX.Core.Pipeline.Blocks;
using DORSANEX.Core.Pipeline.Factory;
using DORSANEX.Core.Pipeline.Monitor;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.Grpc.Mapping;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using NSubstitute;
using Xunit;
using EventInfo = Lanlafen.DORSANEX.Contracts.EventInfo;

namespace Grpc.Tests;

/// <summary>
/// A data-collection server pushes its events with Lanlafen.DORSANEX.Grpc's event client to the host's event service
/// (Lanlafen.DORSANEX.EventManager), which hands each one, with its values typed again, to the host's pipeline (DORSANEX.Core).
/// </summary>
public class EventServiceTests
{
    [Fact]
    public async Task AnEventSentToTheEventServiceReachesThePipelineWithItsValuesTyped()
    {
        var monitor = new EmptyPipelineMonitor();
        var received = new TaskCompletionSource<EventInfo>();
        var entry = new ActionPipelineBlockFactory(monitor).Build<object>("Server events", message => received.TrySetResult((EventInfo) message));
        var setup = Substitute.For<IPipelineSetupFactory>();
        setup.Build().Returns(new PipelineSetup(new Dictionary<Type, IPipelineBlockTarget<object>> { [typeof(EventInfo)] = entry }));
        var pipeline = new PipelineFlow(monitor, setup, Substitute.For<IPipelineEntryMonitor>(),
            new BufferPipelineBlockFactory(monitor, new PipelineLinkFactory(monitor)));
        var port = (ushort) Loopback.FreePort();
        var service = new GrpcEventService(new ServerEventHandler(pipeline),
            Options.Create(new GrpcEventServiceOptions { Host = Loopback.Host, Port = port }), NullLogger<GrpcEventService>.Instance);
        service.Start();
        try
        {
            var sent = new EventInfo
            {
                DriverIdentifier = Guid.NewGuid(), DriverStateIdentifier = Guid.NewGuid(), StateName = "Spindle",
                Class = DriverDeviceClass.Spindle, Number = 2, TimeStamp = new DateTimeOffset(2024, 5, 17, 8, 30, 0, TimeSpan.Zero),
                Names = ["Speed", "Override", "Running", "Cycle", "Program"],
                Values = [(ushort) 1200, 95.5, true, TimeSpan.FromSeconds(42), "O1000"],
            };

            new GrpcEventInfoServiceClient(Loopback.Host, port, NullLogger.Instance, Loopback.ClientOptions()).SendEvents([sent]);

            var got = await received.Task.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal((sent.DriverIdentifier, sent.DriverStateIdentifier, "Spindle", DriverDeviceClass.Spindle, 2, sent.TimeStamp),
                (got.DriverIdentifier, got.DriverStateIdentifier, got.StateName, got.Class, got.Number, got.TimeStamp));
            Assert.Equal(sent.Names, got.Names);
            Assert.Equal(sent.Values, got.Values);
            Assert.IsType<ushort>(got.Values[0]);
        }
        finally
        {
            service.Stop();
            await pipeline.ShutDownAsync();
        }
    }
}
