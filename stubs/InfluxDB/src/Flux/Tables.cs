// Stands in for the table model of an InfluxDB 2 server's Flux engine: streams of tables, each with typed
// columns, a group key, and rows; and the annotated CSV a query answers with.
using System.Globalization;
using System.Text;

namespace InfluxDB.StandIn.Flux;

/// <summary>A Flux time value (nanoseconds since the Unix epoch).</summary>
public readonly record struct FluxTime(Int128 Nanoseconds) : IComparable<FluxTime>
{
    public int CompareTo(FluxTime other) => Nanoseconds.CompareTo(other.Nanoseconds);
}

/// <summary>A Flux duration: months and nanoseconds, kept apart as calendars need.</summary>
public readonly record struct FluxDuration(int Months, Int128 Nanoseconds)
{
    public FluxDuration Negate() => new(-Months, -Nanoseconds);

    public FluxTime AddTo(FluxTime time)
    {
        var shifted = Times.ToDateTimeOffset(time.Nanoseconds).AddMonths(Months);
        return new FluxTime(Times.FromDateTimeOffset(shifted) + (time.Nanoseconds % 100) + Nanoseconds);
    }
}

public record Column(string Name, string Type, bool IsGroup);

public class Table
{
    public List<Column> Columns { get; } = new();
    public List<Dictionary<string, object>> Rows { get; } = new();

    public IEnumerable<Column> GroupColumns => Columns.Where(c => c.IsGroup);

    /// <summary>Group key columns with their values, the identity of the table in its stream.</summary>
    public string GroupKey => string.Join("\u0001", GroupColumns.OrderBy(c => c.Name, StringComparer.Ordinal)
        .Select(c => c.Name + "=" + AnnotatedCsv.Format(Rows.Count > 0 ? Rows[0].GetValueOrDefault(c.Name) : null, c.Type)));

    public Column Find(string name) => Columns.FirstOrDefault(c => c.Name == name);

    public void AddColumn(Column column)
    {
        if (Find(column.Name) == null)
            Columns.Add(column);
    }

    public Table CloneEmpty()
    {
        var table = new Table();
        table.Columns.AddRange(Columns);
        return table;
    }
}

public static class AnnotatedCsv
{
    public static string TypeOf(object value) => value switch
    {
        double => "double",
        long => "long",
        bool => "boolean",
        FluxTime => "dateTime:RFC3339",
        _ => "string"
    };

    public static string Format(object value, string type) => value switch
    {
        null => "",
        double d => d.ToString("R", CultureInfo.InvariantCulture),
        long l => l.ToString(CultureInfo.InvariantCulture),
        bool b => b ? "true" : "false",
        FluxTime t => Times.Format(t.Nanoseconds),
        _ => value.ToString()
    };

    private static string Escape(string text) =>
        text.IndexOfAny([',', '"', '\n', '\r']) >= 0 ? "\"" + text.Replace("\"", "\"\"") + "\"" : text;

    /// <summary>
    /// Every table as a block of its own: #datatype, #group and #default annotations (the default of
    /// the result column is the yield name), the header, and its rows.
    /// </summary>
    public static string Write(List<(string Name, List<Table> Tables)> results)
    {
        var csv = new StringBuilder();
        foreach (var (name, tables) in results)
        {
            var index = 0L;
            foreach (var table in tables)
            {
                var columns = table.Columns;
                csv.Append("#datatype,string,long,").Append(string.Join(",", columns.Select(c => c.Type))).Append("\r\n");
                csv.Append("#group,false,false,").Append(string.Join(",", columns.Select(c => c.IsGroup ? "true" : "false"))).Append("\r\n");
                csv.Append("#default,").Append(Escape(name)).Append(",,").Append(string.Join(",", columns.Select(_ => ""))).Append("\r\n");
                csv.Append(",result,table,").Append(string.Join(",", columns.Select(c => Escape(c.Name)))).Append("\r\n");
                foreach (var row in table.Rows)
                    csv.Append(",,").Append(index.ToString(CultureInfo.InvariantCulture)).Append(',')
                        .Append(string.Join(",", columns.Select(c => Escape(Format(row.GetValueOrDefault(c.Name), c.Type))))).Append("\r\n");
                csv.Append("\r\n");
                index++;
            }
        }
        return csv.ToString();
    }
}
