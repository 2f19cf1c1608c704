// Stands in for Lanlafen.Orm.Services (DirectSqlAccessor, QueryBuilder): raw SQL over the session's
// connection. The in-memory store has no SQL engine, so these fail loudly when used.
using System;
using System.Data.Common;

namespace Lanlafen.Orm.Services
{
  public sealed class DirectSqlAccessor : SessionBound
  {
    internal DirectSqlAccessor(Session session)
      : base(session)
    {
    }

    public DbCommand CreateCommand() => throw new NotSupportedException("The in-memory store runs no SQL.");
  }

  public sealed class QueryBuilder : SessionBound
  {
    internal QueryBuilder(Session session)
      : base(session)
    {
    }

    public Lanlafen.Sql.Compiler.SqlCompilationResult CompileQuery(Lanlafen.Sql.Dml.ISqlCompileUnit statement) => throw new NotSupportedException("The in-memory store compiles no SQL.");
  }
}
