// Stand-in for the ORM's NUnit test base AutoBuildTest: a fixture deriving from it gets a domain built from
// its BuildConfiguration() before its tests run, disposed after them.
using Lanlafen.Orm.Configuration;
using NUnit.Framework;

namespace Lanlafen.Orm.Tests
{
  public abstract class AutoBuildTest
  {
    protected Domain Domain { get; private set; }

    /// <summary>An in-memory domain built afresh, with no types: a fixture registers the ones it needs.</summary>
    public virtual DomainConfiguration BuildConfiguration()
      => new DomainConfiguration { UpgradeMode = DomainUpgradeMode.Recreate };

    [OneTimeSetUp]
    public void BuildDomain() => Domain = Domain.Build(BuildConfiguration());

    [OneTimeTearDown]
    public void DisposeDomain() => Domain?.Dispose();
  }
}
