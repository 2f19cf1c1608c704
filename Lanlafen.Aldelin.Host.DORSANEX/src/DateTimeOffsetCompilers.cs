/*
 * Maps an implicit DateTime-to-DateTimeOffset conversion in LINQ queries to the SQL
 * DateTimeToDateTimeOffset expression.
 */
using System;
using Lanlafen.Orm;
using Lanlafen.Sql;
using Lanlafen.Sql.Dml;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [CompilerContainer(typeof(SqlExpression))]
  public static class DateTimeOffsetCompilers
  {
    [Compiler(typeof(DateTimeOffset), "op_Implicit", TargetKind.Operator)]
    public static SqlExpression DateTimeOffsetImplicitCastFromDateTime(
      [Type(typeof(DateTime))] SqlExpression d)
      => SqlDml.DateTimeToDateTimeOffset(d);
  }
}
