// Stands in for Lanlafen.Sql (the SQL DOM: SqlDml, SqlExpression, SqlType, the schema model, drivers and
// their factories) and the ORM's LINQ member-compiler attributes. Callers build SQL statements and schema
// lookups with them for code that alters an existing database. The in-memory store has no SQL database:
// its own driver (provider "memory") opens a connection to the store and reports an empty schema, as a
// fresh database has; running or compiling SQL, and connecting through the SQL Server and PostgreSQL
// drivers, fail loudly.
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

  /// <summary>A connection of a driver.</summary>
  public class SqlConnection : IDisposable
  {
    public SqlDriver Driver { get; }

    /// <summary>The transaction BeginTransaction started, or null.</summary>
    public DbTransaction ActiveTransaction => null;

    internal SqlConnection(SqlDriver driver)
    {
      Driver = driver;
    }

    public virtual void Open() => throw Driver.NoDatabase();

    public void BeginTransaction() => throw Driver.NoSql();

    public void BeginTransaction(System.Data.IsolationLevel isolationLevel) => throw Driver.NoSql();

    public DbCommand CreateCommand(string commandText) => throw Driver.NoSql();

    public DbCommand CreateCommand(ISqlCompileUnit statement) => throw Driver.NoSql();

    public void Dispose()
    {
    }
  }

  /// <summary>Reads and writes values of one .NET type in the provider's storage format.</summary>
  public sealed class TypeMapping
  {
    private readonly SqlDriver driver;

    public Type Type { get; }

    internal TypeMapping(SqlDriver driver, Type type)
    {
      this.driver = driver;
      Type = type;
    }

    public object ReadValue(DbDataReader reader, int index) => throw driver.NoSql();
  }

  public sealed class TypeMappingRegistry
  {
    private readonly SqlDriver driver;

    internal TypeMappingRegistry(SqlDriver driver)
    {
      this.driver = driver;
    }

    public TypeMapping this[Type type] => new TypeMapping(driver, type);
  }

  public abstract class SqlDriver
  {
    public ConnectionInfo ConnectionInfo { get; }

    public TypeMappingRegistry TypeMappings { get; }

    /// <summary>The database's name, for messages.</summary>
    protected abstract string DatabaseKind { get; }

    protected SqlDriver(ConnectionInfo connectionInfo)
    {
      ConnectionInfo = connectionInfo;
      TypeMappings = new TypeMappingRegistry(this);
    }

    public virtual SqlConnection CreateConnection() => new SqlConnection(this);

    public virtual Schema ExtractDefaultSchema(SqlConnection connection) => throw NoDatabase();

    public SqlCompilationResult Compile(ISqlCompileUnit statement) => throw NoSql();

    internal Exception NoDatabase()
      => new NotSupportedException($"The in-memory ORM stand-in has no {DatabaseKind} database to connect to ({ConnectionInfo}).");

    internal Exception NoSql()
      => new NotSupportedException($"The in-memory ORM stand-in runs and compiles no SQL ({DatabaseKind}, {ConnectionInfo}).");
  }

  public abstract class SqlDriverFactory
  {
    public abstract SqlDriver GetDriver(ConnectionInfo connectionInfo);
  }

  /// <summary>Builds SQL statements and expressions.</summary>
  public static class SqlDml
  {
    public static SqlTableRef TableRef(DataTable table) => new SqlTableRef(table);

    public static SqlUpdate Update(SqlTableRef table) => new SqlUpdate(table);

    public static SqlSelect Select(SqlTableRef from) => new SqlSelect(from);

    public static SqlDelete Delete(SqlTableRef table) => new SqlDelete(table);

    public static SqlLiteral Literal(object value) => new SqlLiteral(value);

    public static SqlExpression And(SqlExpression left, SqlExpression right) => new SqlBinary("AND", left, right);

    public static SqlExpression Or(SqlExpression left, SqlExpression right) => new SqlBinary("OR", left, right);

    public static SqlExpression Equals(SqlExpression left, SqlExpression right) => new SqlBinary("=", left, right);

    public static SqlExpression In(SqlExpression operand, SqlSelect subquery) => new SqlBinary("IN", operand, new SqlSubQuery(subquery));

    public static SqlExpression BitAnd(SqlExpression left, SqlExpression right) => new SqlBinary("&", left, right);

    public static SqlExpression Cast(SqlExpression operand, SqlType type) => new SqlCast(operand, type);

    public static SqlExpression DateTimeToDateTimeOffset(SqlExpression operand) => new SqlCast(operand, SqlType.DateTimeOffset);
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

      protected override string DatabaseKind => "SQL Server";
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

      protected override string DatabaseKind => "PostgreSQL";
    }
  }
}

namespace Lanlafen.Sql.Drivers.Memory
{
  /// <summary>
  /// The driver of the in-memory store (provider "memory"): its connection opens, and its schema is that of a
  /// fresh database, with no tables, since the store keeps entities, not tables. SQL still can't run.
  /// </summary>
  public sealed class DriverFactory : SqlDriverFactory
  {
    public override SqlDriver GetDriver(ConnectionInfo connectionInfo) => new Driver(connectionInfo);

    private sealed class Driver : SqlDriver
    {
      public Driver(ConnectionInfo connectionInfo)
        : base(connectionInfo)
      {
      }

      protected override string DatabaseKind => "in-memory";

      public override SqlConnection CreateConnection() => new Connection(this);

      public override Schema ExtractDefaultSchema(SqlConnection connection)
        => new Schema { Catalog = new Catalog { DbName = ConnectionInfo?.ConnectionString ?? ConnectionInfo?.ConnectionUrl } };
    }

    private sealed class Connection : SqlConnection
    {
      public Connection(SqlDriver driver)
        : base(driver)
      {
      }

      public override void Open()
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

  /// <summary>A table or view of a schema.</summary>
  public abstract class DataTable
  {
    public string Name { get; set; }
  }

  public sealed class Table : DataTable
  {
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

    public static implicit operator SqlExpression(long value) => new SqlLiteral(value);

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

  /// <summary>A select used as an operand (e.g. of IN).</summary>
  public sealed class SqlSubQuery : SqlExpression
  {
    public SqlSelect Query { get; }

    public SqlSubQuery(SqlSelect query)
    {
      Query = query;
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
    public DataTable DataTable { get; }

    public SqlTableColumnCollection Columns { get; }

    public SqlTableColumn this[string name] => Columns[name];

    internal SqlTableRef(DataTable table)
    {
      DataTable = table;
      var columns = table is Table t ? t.TableColumns : (IEnumerable<TableColumn>)Array.Empty<TableColumn>();
      Columns = new SqlTableColumnCollection(columns.Select(c => new SqlTableColumn(this, c.Name)));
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

  public sealed class SqlDelete : ISqlCompileUnit
  {
    public SqlTableRef Delete { get; }

    public SqlExpression Where { get; set; }

    internal SqlDelete(SqlTableRef table)
    {
      Delete = table;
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
}

namespace Lanlafen.Orm
{
  /// <summary>What a LINQ member compiler translates.</summary>
  public enum TargetKind
  {
    Method = 0,
    PropertyGet = 1,
    Operator = 2,
  }

  /// <summary>Marks a class whose static methods translate .NET members into expressions of the given type.</summary>
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class CompilerContainerAttribute : Attribute
  {
    public Type ExpressionType { get; }

    public CompilerContainerAttribute(Type expressionType)
    {
      ExpressionType = expressionType;
    }
  }

  /// <summary>
  /// Marks the method translating the named member of the given type. LINQ runs in memory here, where the
  /// member itself is evaluated, so nothing reads it.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method)]
  public sealed class CompilerAttribute : Attribute
  {
    public Type TargetType { get; }

    public string TargetMember { get; }

    public TargetKind TargetKind { get; }

    public CompilerAttribute(Type targetType, string targetMember)
      : this(targetType, targetMember, TargetKind.Method)
    {
    }

    public CompilerAttribute(Type targetType, string targetMember, TargetKind targetKind)
    {
      TargetType = targetType;
      TargetMember = targetMember;
      TargetKind = targetKind;
    }
  }

  /// <summary>Names the .NET type a compiler parameter stands for.</summary>
  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class TypeAttribute : Attribute
  {
    public Type Value { get; }

    public TypeAttribute(Type value)
    {
      Value = value;
    }
  }
}
