using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;
using Xunit;

namespace HostBase.Tests;

[Collection(nameof(SessionManager))]
public class SessionTransactionalScopeTests
{
    [Fact]
    public void A_scope_left_by_an_exception_rolls_back_and_a_completed_one_commits()
    {
        var configuration = new DomainConfiguration { UpgradeMode = DomainUpgradeMode.Recreate };
        configuration.Types.Register(typeof(Person));
        var domain = Domain.Build(configuration);
        using var session = domain.OpenSession();

        void Fail()
        {
            using (new SessionTransactionalScope(session))
            {
                new Person { Name = "Failed" };
                throw new InvalidOperationException();
            }
        }
        Assert.Throws<InvalidOperationException>(Fail);
        using (var scope = new SessionTransactionalScope(session))
        {
            new Person { Name = "Done" };
            scope.Complete();
        }

        using (new SessionTransactionalScope(session))
            Assert.Equal("Done", Assert.Single(session.Query.All<Person>()).Name);
    }
}
