// Stands in for Lanlafen.Sql (the SQL DOM: SqlDml, SqlExpression, SqlType, the schema model, drivers and
// their factories) and the ORM's LINQ member-compiler attributes. Callers build SQL statements and schema
// lookups with them for code that alters an existing database; the in-memory store has no SQL database,
// so the statements can be built but connecting and compiling fail loudly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Sql.Compiler;
using Lanlafen.Sql.Dml;
using Lanlafen.Sql.Model;

namespace Lanlafen.Sql
{
  public enum SqlType
  {
    Unknown,
    Boolean,
    UInt8,
    Int16,
    Int32,
    Int64,
    Decimal,
    Float,
    Double,
    DateTime,
    DateTimeOffset,
    Interval,
    Char,
    VarChar,
    VarCharMax,
    Binary,
    VarBinary,
    VarBinaryMax,
    Guid,
  }

  /// <summary>A connection of a driver; the in-memory store has no database to open.</summary>
  public sealed class SqlConnection : IDisposable
  {
    internal SqlConnection()
    {
    }

    public void Open() => throw new NotSupportedException("The in-memory store has no SQL database.");

    public DbCommand CreateCommand(string commandText) => throw new NotSupportedException("The in-memory store has no SQL database.");

    public void Dispose()
    {
    }
  }

  public abstract class SqlDriver
  {
    public ConnectionInfo ConnectionInfo { get; }

    protected SqlDriver(ConnectionInfo connectionInfo)
    {
      ConnectionInfo = connectionInfo;
    }

    public SqlConnection CreateConnection() => new SqlConnection();

    public Schema ExtractDefaultSchema(SqlConnection connection) => throw new NotSupportedException("The in-memory store has no SQL schema.");

    public SqlCompilationResult Compile(ISqlCompileUnit statement) => throw new NotSupportedException("The in-memory store compiles no SQL.");
  }

  public abstract class SqlDriverFactory
  {
    public abstract SqlDriver GetDriver(ConnectionInfo connectionInfo);
  }
}

namespace Lanlafen.Sql.Drivers.SqlServer
{
  public sealed class DriverFactory : SqlDriverFactory
  {
    public override SqlDriver GetDriver(ConnectionInfo connectionInfo) => new Driver(connectionInfo);

    private sealed class Driver : SqlDriver
    {
      public Driver(ConnectionInfo connectionInfo)
        : base(connectionInfo)
      {
      }
    }
  }
}

namespace Lanlafen.Sql.Drivers.PostgreSql
{
  public sealed class DriverFactory : SqlDriverFactory
  {
    public override SqlDriver GetDriver(ConnectionInfo connectionInfo) => new Driver(connectionInfo);

    private sealed class Driver : SqlDriver
    {
      public Driver(ConnectionInfo connectionInfo)
        : base(connectionInfo)
      {
      }
    }
  }
}

namespace Lanlafen.Sql.Compiler
{
  public sealed class SqlCompilationResult
  {
    private readonly string commandText;

    public SqlCompilationResult(string commandText)
    {
      this.commandText = commandText;
    }

    public string GetCommandText() => commandText;
  }
}

namespace Lanlafen.Sql.Model
{
  public sealed class Catalog
  {
    public string DbName { get; set; }
  }

  public class TableColumn
  {
    public string Name { get; set; }
  }

  public abstract class TableConstraint
  {
    public string Name { get; set; }
  }

  public sealed class ForeignKey : TableConstraint
  {
    public IList<TableColumn> Columns { get; } = new List<TableColumn>();

    public Table ReferencedTable { get; set; }

    public IList<TableColumn> ReferencedColumns { get; } = new List<TableColumn>();
  }

  public sealed class UniqueConstraint : TableConstraint
  {
    public IList<TableColumn> Columns { get; } = new List<TableColumn>();
  }

  public sealed class Table
  {
    public string Name { get; set; }

    public IList<TableColumn> TableColumns { get; } = new List<TableColumn>();

    public IList<TableConstraint> TableConstraints { get; } = new List<TableConstraint>();
  }

  /// <summary>Tables by name; an unknown name gives null.</summary>
  public sealed class TableCollection : IEnumerable<Table>
  {
    private readonly List<Table> tables = new List<Table>();

    public Table this[string name] => tables.FirstOrDefault(t => t.Name == name);

    public void Add(Table table) => tables.Add(table);

    public IEnumerator<Table> GetEnumerator() => tables.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }

  public sealed class Schema
  {
    public Catalog Catalog { get; set; }

    public TableCollection Tables { get; } = new TableCollection();
  }
}

namespace Lanlafen.Sql.Dml
{
  /// <summary>A statement a driver compiles to command text.</summary>
  public interface ISqlCompileUnit
  {
  }

  public class SqlExpression
  {
    public static implicit operator SqlExpression(int value) => new SqlLiteral(value);

    public static implicit operator SqlExpression(string value) => new SqlLiteral(value);

    public static SqlExpression operator ==(SqlExpression left, SqlExpression right) => new SqlBinary("=", left, right);

    public static SqlExpression operator !=(SqlExpression left, SqlExpression right) => new SqlBinary("<>", left, right);

    public override bool Equals(object obj) => ReferenceEquals(this, obj);

    public override int GetHashCode() => base.GetHashCode();
  }

  public sealed class SqlLiteral : SqlExpression
  {
    public object Value { get; }

    public SqlLiteral(object value)
    {
      Value = value;
    }
  }

  public sealed class SqlBinary : SqlExpression
  {
    public string Operator { get; }

    public SqlExpression Left { get; }

    public SqlExpression Right { get; }

    public SqlBinary(string @operator, SqlExpression left, SqlExpression right)
    {
      Operator = @operator;
      Left = left;
      Right = right;
    }
  }

  public sealed class SqlCast : SqlExpression
  {
    public SqlExpression Operand { get; }

    public SqlType Type { get; }

    public SqlCast(SqlExpression operand, SqlType type)
    {
      Operand = operand;
      Type = type;
    }
  }

  public sealed class SqlTableColumn : SqlExpression
  {
    public SqlTableRef Table { get; }

    public string Name { get; }

    internal SqlTableColumn(SqlTableRef table, string name)
    {
      Table = table;
      Name = name;
    }
  }

  /// <summary>The columns of a table reference by name; an unknown name gives null.</summary>
  public sealed class SqlTableColumnCollection : IEnumerable<SqlTableColumn>
  {
    private readonly List<SqlTableColumn> columns;

    internal SqlTableColumnCollection(IEnumerable<SqlTableColumn> columns)
    {
      this.columns = columns.ToList();
    }

    public SqlTableColumn this[string name] => columns.FirstOrDefault(c => c.Name == name);

    public IEnumerator<SqlTableColumn> GetEnumerator() => columns.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }

  public sealed class SqlTableRef
  {
    public Table DataTable { get; }

    public SqlTableColumnCollection Columns { get; }

    public SqlTableColumn this[string name] => Columns[name];

    internal SqlTableRef(Table table)
    {
      DataTable = table;
      Columns = new SqlTableColumnCollection(table.TableColumns.Select(c => new SqlTableColumn(this, c.Name)));
    }
  }

  public sealed class SqlUpdate : ISqlCompileUnit
  {
    public SqlTableRef Update { get; }

    public SqlExpression Where { get; set; }

    public Dictionary<SqlTableColumn, SqlExpression> Values { get; } = new Dictionary<SqlTableColumn, SqlExpression>();

    internal SqlUpdate(SqlTableRef table)
    {
      Update = table;
    }
  }

  public sealed class SqlSelect : ISqlCompileUnit
  {
    public SqlTableRef From { get; }

    public SqlExpression Where { get; set; }

    public List<SqlExpression> Columns { get; } = new List<SqlExpression>();

    internal SqlSelect(SqlTableRef from)
    {
      From = from;
    }
  }

  public static class SqlDml
  {
    public static SqlTableRef TableRef(Table table) => new SqlTableRef(table);

    public static SqlUpdate Update(SqlTableRef table) => new SqlUpdate(table);

    public static SqlSelect Select(SqlTableRef from) => new SqlSelect(from);

    public static SqlExpression BitAnd(SqlExpression left, SqlExpression right) => new SqlBinary("&", left, right);

    public static SqlExpression Cast(SqlExpression operand, SqlType type) => new SqlCast(operand, type);
  }
}

namespace Lanlafen.Orm
{
  /// <summary>Marks a class whose static methods translate .NET members into SQL expressions of the given type.</summary>
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class CompilerContainerAttribute : Attribute
  {
    public Type ExpressionType { get; }

    public CompilerContainerAttribute(Type expressionType)
    {
      ExpressionType = expressionType;
    }
  }

  /// <summary>Marks the method translating the named member of the given type; LINQ here runs in memory, so nothing reads it.</summary>
  [AttributeUsage(AttributeTargets.Method)]
  public sealed class CompilerAttribute : Attribute
  {
    public Type TargetType { get; }

    public string TargetMember { get; }

    public CompilerAttribute(Type targetType, string targetMember)
    {
      TargetType = targetType;
      TargetMember = targetMember;
    }
  }
}
