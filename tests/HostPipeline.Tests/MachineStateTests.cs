using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Xunit;

namespace HostPipeline.Tests;

public class MachineStateTests(HostPipeline host) : IClassFixture<HostPipeline>
{
    private void State(Guid driver, MachineStateType type, DateTimeOffset at) =>
        host.Send(driver, "Machine state", at, ("Machine state", (int)type));

    [Fact]
    public void A_machine_state_change_becomes_a_machine_state_record_and_a_downtime()
    {
        var driver = Guid.NewGuid();
        var equipment = host.AddEquipment(driver, "Lathe");
        var start = DateTimeOffset.UtcNow.AddMinutes(-30);

        State(driver, MachineStateType.Production, start);
        State(driver, MachineStateType.EmergencyStop, start.AddMinutes(10));

        var states = host.WaitFor(() => Query.All<MachineStateRecord>().Where(x => x.DriverIdentifier == driver)
            .OrderBy(x => x.StartDate).Select(x => new { x.Type, x.StartDate, x.EndDate }).ToArray(), x => x.Length == 2);
        Assert.Equal([MachineStateType.Production, MachineStateType.EmergencyStop], states.Select(x => x.Type));
        Assert.Equal(start.AddMinutes(10), states[0].EndDate);

        var downtime = host.WaitFor(() => Query.All<DowntimeInfo>().Where(x => x.Record.Equipment.Id == equipment)
            .Select(x => new { x.Record.Type, x.Record.StartDate }).ToArray(), x => x.Length == 1).Single();
        Assert.Equal(MachineStateType.EmergencyStop, downtime.Type);
    }
}
