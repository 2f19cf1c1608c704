using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;
using Lanlafen.Orm.Model;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace HostBase.Tests;

[HierarchyRoot]
public class Person : Entity
{
    [Field, Key]
    public long Id { get; private set; }

    [Field]
    public string Name
    {
        get => GetFieldValue<string>();
        set => SetFieldValue(value);
    }
}

public class Employee : Person
{
    [Field]
    public string Position
    {
        get => GetFieldValue<string>();
        set => SetFieldValue(value);
    }

    // A plain auto-property, as most of the host's entities declare their fields.
    [Field]
    public int Grade { get; set; }
}

public class PersonWatcher : ICreateWatcher<Person>, IPropertyChangeWatcher<Person>
{
    public List<Person> Created { get; } = [];

    public List<(Person Entity, string Field, object OldValue, object NewValue)> Changes { get; } = [];

    public void OnEntityCreate(Person entity) => Created.Add(entity);

    public void OnEntityPropertyChanged(Person entity, FieldInfo fieldInfo, object oldValue, object newValue)
        => Changes.Add((entity, fieldInfo.Name, oldValue, newValue));
}

[Collection(nameof(SessionManager))]
public class WatcherTests
{
    [Fact]
    public void Watchers_registered_for_an_entity_type_see_its_and_its_descendants_changes()
    {
        var configuration = new DomainConfiguration { UpgradeMode = DomainUpgradeMode.Recreate };
        configuration.Types.Register(typeof(Person));
        configuration.Types.Register(typeof(Employee));
        var domain = Domain.Build(configuration);
        SessionManager.DomainResolver = () => domain;
        var services = new ServiceCollection();
        services.AddLogging();
        services.AddCommonServices();
        using var provider = services.BuildServiceProvider();
        var watcher = new PersonWatcher();
        provider.GetRequiredService<IWatcherManager>().RegisterWatcher(watcher);

        Person person;
        Employee employee;
        using (var session = domain.OpenSession())
        {
            session.ExecuteTransactionally(() =>
            {
                person = new Person();
                person.Name = "Ann";
                person.Name = "Anna";
                employee = new Employee();
                employee.Position = "Operator";
            });
            session.ExecuteTransactionally(() => session.Query.All<Employee>().Single().Grade = 3);
        }

        Assert.Equal(2, watcher.Created.Count);
        Assert.Contains(watcher.Changes, c => c.Entity is not Employee && c.Field == nameof(Person.Name) && (string)c.OldValue == "Ann" && (string)c.NewValue == "Anna");
        Assert.Contains(watcher.Changes, c => c.Entity is Employee && c.Field == nameof(Employee.Position) && (string)c.NewValue == "Operator");
        Assert.Contains(watcher.Changes, c => c.Field == nameof(Employee.Grade) && (int)c.OldValue == 0 && (int)c.NewValue == 3);

        provider.GetRequiredService<IWatcherManager>().UnRegisterWatcher(watcher);
        using (var session = domain.OpenSession())
        {
            var count = watcher.Changes.Count;
            session.ExecuteTransactionally(() => new Person().Name = "Bob");
            Assert.Equal(count, watcher.Changes.Count);
        }
    }
}
