using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Xunit;

namespace HostPipeline.Tests;

[Collection(nameof(HostPipeline))]
public class UnknownDriverTests(HostPipeline host)
{
    [Fact]
    public void Events_of_a_driver_no_equipment_reads_are_dropped_and_the_pipeline_goes_on()
    {
        var unknown = Guid.NewGuid();
        var known = Guid.NewGuid();
        var equipment = host.AddEquipment(known, "Press");
        var at = DateTimeOffset.UtcNow.AddMinutes(-5);

        host.Send(unknown, "Machine state", at, ("Machine state", (int)MachineStateType.EmergencyStop));
        host.Send(unknown, "Machine statistics", at, ("Total number of machined parts", 7));
        host.Send(known, "Machine state", at.AddSeconds(1), ("Machine state", (int)MachineStateType.EmergencyStop));

        host.WaitFor(() => Query.All<DowntimeInfo>().Count(x => x.Record.Equipment.Id == equipment), x => x == 1);
        Assert.Empty(host.Read(() => Query.All<EquipmentStateRecord>().Where(x => x.Equipment.DriverIdentifier == unknown).ToArray()));
        Assert.Empty(host.Read(() => Query.All<ProductionConfirmRecord>().Where(x => x.Equipment.DriverIdentifier == unknown).ToArray()));
    }
}
