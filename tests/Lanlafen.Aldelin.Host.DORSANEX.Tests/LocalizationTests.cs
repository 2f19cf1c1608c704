using System.Linq;
using DORSANEX.Core.Localization;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;
using Xunit;

namespace Lanlafen.Aldelin.Host.DORSANEX.Tests;

/// <summary>A user entity of the test; the host's own user type (DorsanexUser) is not built yet.</summary>
public class TestUser(string sid) : User(sid)
{
}

/// <summary>
/// A localizable field (ValueRange.Name) keeps one value per culture in the entity's
/// DORSANEXLocalizationSet, in the in-memory ORM stand-in.
/// </summary>
public class LocalizationTests
{
    private static Domain BuildDomain()
    {
        var configuration = new DomainConfiguration("memory", "");
        configuration.Types.Register(typeof(SecurityInitializer).Assembly);
        configuration.Types.Register(typeof(TestUser));
        configuration.Types.Register(typeof(ValueRange));
        configuration.Types.Register(typeof(ValueRangeLocalization));
        return Domain.Build(configuration);
    }

    [Fact]
    public void Localizable_name_is_kept_per_culture_and_removed_with_its_entity()
    {
        using var domain = BuildDomain();
        using var session = domain.OpenSession();
        using var transaction = session.OpenTransaction();
        // Entities stamp CreatedBy from the impersonated user, as in the host's user sessions.
        var user = new TestUser("S-1-5-21-1") { DisplayName = "Tester" };
        using var impersonated = session.Impersonate(new UserInfo(user));

        var range = new ValueRange { StandardName = "temperature" };
        using (new LocalizationScope(LocalizationManager.Ru))
            range.Name = "Температура";
        using (new LocalizationScope(LocalizationManager.En))
            range.Name = "Temperature";

        using (new LocalizationScope(LocalizationManager.Ru))
            Assert.Equal("Температура", range.Name);
        using (new LocalizationScope(LocalizationManager.En))
            Assert.Equal("Temperature", range.Name);
        Assert.Equal(2, range.Localizations.Count);
        Assert.Same(range, range.Localizations.TryGet(LocalizationManager.En).Target);

        range.Remove();
        Assert.Empty(session.Query.All<ValueRangeLocalization>().ToList());
    }
}
