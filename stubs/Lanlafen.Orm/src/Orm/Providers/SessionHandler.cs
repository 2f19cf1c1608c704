// Stands in for Lanlafen.Orm.Providers' session handlers: what a session stores through. The in-memory
// store's sessions have no SQL handler, so Session.Services offers none and asking for one fails loudly.
namespace Lanlafen.Orm.Providers
{
  public abstract class SessionHandler
  {
  }

  /// <summary>The handler of a session stored in an SQL database, with its connection.</summary>
  public abstract class SqlSessionHandler : SessionHandler
  {
    public Lanlafen.Sql.SqlConnection Connection { get; }

    protected SqlSessionHandler(Lanlafen.Sql.SqlConnection connection)
    {
      Connection = connection;
    }
  }
}
