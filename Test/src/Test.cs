/*
 * Defines an NUnit fixture that takes the base test's domain configuration and adds Model.Person
 * to its registered types.
 */
using NUnit.Framework;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;
using Lanlafen.Orm.Tests;

public static class Test
{
  [TestFixture]
  public class Fixture : AutoBuildTest
  {
    public override DomainConfiguration BuildConfiguration()
    {
      var config = base.BuildConfiguration();
      config.Types.Register(typeof(Model.Person));
      return config;
    }
  }
}
