using System;
using System.Linq;
using DORSANEX.CommonServices.SessionExecutor;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;
using Xunit;

namespace Lanlafen.Aldelin.Host.DORSANEX.Tests;

[HierarchyRoot]
public class ScopeNote : Entity
{
    [Field, Key]
    public long Id { get; private set; }

    [Field]
    public string Text { get; set; }
}

/// <summary>The session executor's transactional scope (Session.ExecuteTransactionally()).</summary>
public class SessionTransactionalScopeTests
{
    [Fact]
    public void A_scope_left_by_an_exception_rolls_back_and_a_completed_one_commits()
    {
        var configuration = new DomainConfiguration("memory", "");
        configuration.Types.Register(typeof(ScopeNote));
        using var domain = Domain.Build(configuration);
        using var session = domain.OpenSession();

        void Fail()
        {
            using (session.ExecuteTransactionally())
            {
                new ScopeNote { Text = "Failed" };
                throw new InvalidOperationException();
            }
        }
        Assert.Throws<InvalidOperationException>(Fail);
        using (var scope = session.ExecuteTransactionally())
        {
            new ScopeNote { Text = "Done" };
            scope.Complete();
        }

        using (session.ExecuteTransactionally())
            Assert.Equal("Done", Assert.Single(session.Query.All<ScopeNote>()).Text);
    }
}
