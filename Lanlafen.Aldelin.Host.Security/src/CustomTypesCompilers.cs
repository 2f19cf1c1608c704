/*
 * Translates Guid.ToString() in ORM queries into a SQL cast of the Guid expression to
 * VARCHAR(MAX).
 */
using System;
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Sql;
using Lanlafen.Sql.Dml;

namespace Lanlafen.Aldelin.Host.Security
{
	[CompilerContainer(typeof(SqlExpression))]
	public static class CustomTypesCompilers
	{
		[Compiler(typeof(Guid), nameof(object.ToString))]
		public static SqlExpression GuidToString(SqlExpression _this)
		{
			return SqlDml.Cast(_this, SqlType.VarCharMax);
		}
	}
}
