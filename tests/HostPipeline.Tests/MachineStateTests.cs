using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Xunit;

namespace HostPipeline.Tests;

[Collection(nameof(HostPipeline))]
public class MachineStateTests(HostPipeline host)
{
    private void State(Guid driver, MachineStateType type, DateTimeOffset at) =>
        host.Send(driver, "Machine state", at, ("Machine state", (int)type));

    [Fact]
    public void A_machine_state_change_becomes_a_machine_state_record_and_a_downtime_that_production_closes()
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

        // Production is no downtime state; the emergency stop is: its equipment state gets a downtime, open
        // until the machine produces again.
        var downtime = host.WaitFor(() => Query.All<DowntimeInfo>().Where(x => x.Record.Equipment.Id == equipment)
            .Select(x => new { x.Record.Type, x.Record.StartDate, Reasons = x.DowntimeReasons.Count() }).ToArray(), x => x.Length == 1 && x[0].Reasons == 1).Single();
        Assert.Equal(MachineStateType.EmergencyStop, downtime.Type);
        Assert.Equal(start.AddMinutes(10), downtime.StartDate);
        Assert.Equal(1, downtime.Reasons);

        State(driver, MachineStateType.Production, start.AddMinutes(25));

        var closed = host.WaitFor(() => Query.All<DowntimeReason>().Where(x => x.DowntimeInfo.Record.Equipment.Id == equipment)
            .Select(x => x.EndDate).ToArray(), x => x.Length == 1 && x[0] != null);
        Assert.Equal(start.AddMinutes(25), closed[0]);
        Assert.Single(host.Read(() => Query.All<DowntimeInfo>().Where(x => x.Record.Equipment.Id == equipment).ToArray()));
    }

    [Fact]
    public void A_short_undefined_state_before_switching_off_becomes_the_switched_off_state()
    {
        var driver = Guid.NewGuid();
        var equipment = host.AddEquipment(driver, "Saw");
        var start = DateTimeOffset.UtcNow.AddMinutes(-30);

        State(driver, MachineStateType.Production, start);
        State(driver, MachineStateType.Undefined, start.AddMinutes(5));
        // Within 90 s of the undefined state: the undefined state was the machine going off.
        State(driver, MachineStateType.SwitchedOff, start.AddMinutes(5).AddSeconds(60));
        // Past 90 s: an undefined state of its own before the switch-off.
        State(driver, MachineStateType.Production, start.AddMinutes(10));
        State(driver, MachineStateType.Undefined, start.AddMinutes(15));
        State(driver, MachineStateType.SwitchedOff, start.AddMinutes(15).AddSeconds(120));

        var states = host.WaitFor(() => Query.All<EquipmentStateRecord>().Where(x => x.Equipment.Id == equipment)
            .OrderBy(x => x.StartDate).Select(x => x.Type).ToArray(), x => x.Length == 5);
        Assert.Equal([MachineStateType.Production, MachineStateType.SwitchedOff, MachineStateType.Production,
            MachineStateType.Undefined, MachineStateType.SwitchedOff], states);
    }

    [Fact]
    public void An_event_older_than_the_last_is_dropped_and_a_gap_past_the_expiry_period_is_an_undefined_state()
    {
        var driver = Guid.NewGuid();
        host.AddEquipment(driver, "Drill");
        var start = DateTimeOffset.UtcNow.AddHours(-5);

        State(driver, MachineStateType.Production, start);
        State(driver, MachineStateType.EmergencyStop, start.AddMinutes(-1));
        // Nothing heard for three hours, longer than the expiry period (one hour in HostPipeline): the state
        // is taken as unknown from half a period after the last event.
        State(driver, MachineStateType.Production, start.AddHours(3));

        var states = host.WaitFor(() => Query.All<MachineStateRecord>().Where(x => x.DriverIdentifier == driver)
            .OrderBy(x => x.StartDate).Select(x => new { x.Type, x.StartDate }).ToArray(), x => x.Length == 3);
        Assert.Equal([MachineStateType.Production, MachineStateType.Undefined, MachineStateType.Production], states.Select(x => x.Type));
        Assert.Equal([start, start.AddMinutes(30), start.AddHours(3)], states.Select(x => x.StartDate));
    }
}
