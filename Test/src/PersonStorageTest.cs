using System.Linq;
using NUnit.Framework;

/// <summary>
/// Runs in the domain that Test.Fixture builds from its configuration: a Person made there keeps its name
/// through the field accessors and gets its key from storage.
/// </summary>
public class PersonStorageTest : Test.Fixture
{
  [Test]
  public void PersonIsStoredWithAnAssignedKey()
  {
    using (var session = Domain.OpenSession())
    using (var transaction = session.OpenTransaction())
    {
      var person = new Model.Person { Name = "Ada" };

      var stored = session.Query.All<Model.Person>().ToList();
      Assert.That(stored, Has.Count.EqualTo(1));
      Assert.That(stored[0].Name, Is.EqualTo("Ada"));
      Assert.That(stored[0].Id, Is.EqualTo(person.Id).And.GreaterThan(0));
      transaction.Complete();
    }
  }
}
