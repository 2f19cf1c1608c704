using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace HostPipeline.Tests;

[Collection(nameof(HostPipeline))]
public class ProgramAndProductionTests(HostPipeline host)
{
    private void Program(Guid driver, string name, MachineProgramStatus status, DateTimeOffset at) =>
        host.Send(driver, "NC program", at, ("Main program", name), ("Status", (int)status));

    private void Statistics(Guid driver, int machinedParts, DateTimeOffset at) =>
        host.Send(driver, "Machine statistics", at, ("Total number of machined parts", machinedParts),
            ("Power-on period", TimeSpan.FromHours(1)), ("Automatic operation time", TimeSpan.FromMinutes(30)),
            ("Cutting time", TimeSpan.FromMinutes(machinedParts)));

    [Fact]
    public void An_nc_program_start_and_end_become_a_processing_program_record()
    {
        var driver = Guid.NewGuid();
        host.AddEquipment(driver, "Mill");
        var start = DateTimeOffset.UtcNow.AddMinutes(-20);

        Program(driver, "O1001", MachineProgramStatus.Running, start);
        Program(driver, "O1001", MachineProgramStatus.Complete, start.AddMinutes(5));

        var record = host.WaitFor(() => Query.All<ProcessingProgramRecord>().Where(x => x.DriverIdentifier == driver)
            .Select(x => new { x.MainProgram, x.StartDate, x.EndDate, x.FinalStatus, x.TotalTime, Items = x.Items.Count() }).ToArray(),
            x => x.Length == 1 && x[0].EndDate != null && x[0].Items == 2).Single();
        Assert.Equal("O1001", record.MainProgram);
        Assert.Equal(start, record.StartDate);
        Assert.Equal(start.AddMinutes(5), record.EndDate);
        Assert.Equal(MachineProgramStatus.Complete, record.FinalStatus);
        Assert.Equal(TimeSpan.FromMinutes(5), record.TotalTime);
        Assert.Equal(2, record.Items);
    }

    [Fact]
    public void A_production_confirmation_is_stored_for_the_machined_parts()
    {
        var driver = Guid.NewGuid();
        var equipment = host.AddEquipment(driver, "Grinder");
        var start = DateTimeOffset.UtcNow.AddMinutes(-10);

        Statistics(driver, 10, start);
        Statistics(driver, 13, start.AddMinutes(1));

        var confirmations = host.WaitFor(() => Query.All<ProductionConfirmRecord>().Where(x => x.Equipment.Id == equipment)
            .OrderBy(x => x.TimeStamp).Select(x => new { x.TotalNumberOfMachinedParts, x.AcceptedQuantity, x.UnknownQuantity }).ToArray(),
            x => x.Length == 2);
        Assert.Equal([10, 13], confirmations.Select(x => x.TotalNumberOfMachinedParts));
        Assert.Equal(3, confirmations[1].AcceptedQuantity + confirmations[1].UnknownQuantity);
    }

    [Fact]
    public void Parts_cached_under_a_program_are_confirmed_for_it_when_the_next_program_starts()
    {
        var driver = Guid.NewGuid();
        var equipment = host.AddEquipment(driver, "Turning centre");
        // Parts are cached until 100 have gathered, unless something else flushes them.
        host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(() => Query.Single<Equipment>(equipment).ReleaseDiscreteness = 100);
        var start = DateTimeOffset.UtcNow.AddMinutes(-20);
        string[] Programs() => host.Read(() => Query.All<ProcessingProgramRecord>().Where(x => x.DriverIdentifier == driver).OrderBy(x => x.StartDate).Select(x => x.MainProgram).ToArray());

        Program(driver, "O1001", MachineProgramStatus.Running, start);
        host.WaitFor(Programs, x => x.Length == 1);
        Statistics(driver, 10, start.AddMinutes(1));
        host.WaitFor(() => Query.All<ProductionConfirmRecord>().Count(x => x.Equipment.Id == equipment), x => x == 1);
        Statistics(driver, 13, start.AddMinutes(2));
        // The transaction takes the parts in before the machine goes over to the next program.
        Thread.Sleep(1000);
        Program(driver, "O1002", MachineProgramStatus.Running, start.AddMinutes(3));
        host.WaitFor(Programs, x => x.Length == 2);
        Statistics(driver, 15, start.AddMinutes(4));

        var confirmations = host.WaitFor(() => Query.All<ProductionConfirmRecord>().Where(x => x.Equipment.Id == equipment)
            .OrderBy(x => x.TimeStamp).Select(x => new { x.TotalNumberOfMachinedParts, x.ProgramRecord.MainProgram }).ToArray(),
            x => x.Length == 2);
        Assert.Equal([10, 13], confirmations.Select(x => x.TotalNumberOfMachinedParts));
        Assert.All(confirmations, x => Assert.Equal("O1001", x.MainProgram));
    }
}
