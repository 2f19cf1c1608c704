using DORSANEX.Adapter.Contracts.Compare;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using Xunit;
using ServerEvent = Lanlafen.DORSANEX.Contracts.EventInfo;

namespace Adapter.Tests;

// The comparators decide whether a client event repeats the previous one of its driver state (DORSANEX.Adapter.Core's transform
// then drops it); DORSANEX.Adapter.Core calls them through IEventInfoComparator and builds the default one per event type.
public class EventComparatorTests
{
    private static readonly Guid Driver = Guid.NewGuid();
    private static readonly Guid State = Guid.NewGuid();

    private static bool AreEqual(IEventInfoComparator comparator, Lanlafen.DORSANEX.EventManager.EventInfo x,
        Lanlafen.DORSANEX.EventManager.EventInfo y) => comparator.AreEqual(x, y);

    private static MachineStateEventInfo MachineState(MachineStateType type, DateTimeOffset at, Guid? driver = null) =>
        new(driver ?? Driver, State, DriverDeviceClass.CNC, 1, at, null, type);

    [Fact]
    public void Default_comparator_ignores_the_time_stamp_and_sees_a_changed_state_or_driver()
    {
        var comparator = (IEventInfoComparator)Activator.CreateInstance(
            typeof(EventInfoComparator<>).MakeGenericType(typeof(MachineStateEventInfo)))!;
        var first = MachineState(MachineStateType.Production, DateTimeOffset.UtcNow);

        Assert.True(AreEqual(comparator, first, MachineState(MachineStateType.Production, first.TimeStamp.AddMinutes(1))));
        Assert.False(AreEqual(comparator, first, MachineState(MachineStateType.EmergencyStop, first.TimeStamp)));
        Assert.False(AreEqual(comparator, first, MachineState(MachineStateType.Production, first.TimeStamp, Guid.NewGuid())));
    }

    [Fact]
    public void Messages_that_differ_only_in_their_identifier_are_equal()
    {
        MessageEventInfo Message(string text) =>
            new(Driver, State, DateTimeOffset.UtcNow, DriverDeviceClass.CNC, 1) { Code = "100", Text = text };

        var comparator = new MessageEventInfoComparator();

        Assert.True(AreEqual(comparator, Message("Door open"), Message("Door open")));
        Assert.False(AreEqual(comparator, Message("Door open"), Message("Door closed")));
    }

    [Fact]
    public void Shared_events_compare_every_value_by_name_or_only_the_values_asked_for()
    {
        SharedEventInfo Shared(string[] names, object[] values) => new(new ServerEvent
        {
            DriverIdentifier = Driver, DriverStateIdentifier = State, StateName = "Coolant", Class = DriverDeviceClass.CNC,
            Number = 1, TimeStamp = DateTimeOffset.UtcNow, Names = names, Values = values
        });

        var first = Shared(["Level", "Temp"], [5, 20.5]);
        var reordered = Shared(["Temp", "Level"], [20.5, 5]);
        var otherLevel = Shared(["Level", "Temp"], [6, 20.5]);

        var everyValue = new SharedEventInfoComparator();
        Assert.True(AreEqual(everyValue, first, reordered));
        Assert.False(AreEqual(everyValue, first, otherLevel));

        var tempOnly = new SharedEventInfoComparator("Temp");
        Assert.True(AreEqual(tempOnly, first, otherLevel));
        Assert.False(AreEqual(tempOnly, first, Shared(["Level"], [5])));
    }

    [Fact]
    public void Shared_events_holding_one_names_array_are_compared_by_their_values()
    {
        string[] names = ["Level", "Temp"];
        SharedEventInfo Shared(object[] values) => new(new ServerEvent
        {
            DriverIdentifier = Driver, DriverStateIdentifier = State, StateName = "Coolant", Class = DriverDeviceClass.CNC,
            Number = 1, TimeStamp = DateTimeOffset.UtcNow, Names = names, Values = values
        });

        Assert.False(AreEqual(new SharedEventInfoComparator(), Shared([5, 20.5]), Shared([6, 20.5])));
        Assert.True(AreEqual(new SharedEventInfoComparator(), Shared([5, 20.5]), Shared([5, 20.5])));
    }
}
