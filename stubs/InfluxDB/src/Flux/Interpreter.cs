// Stands in for the Flux engine of an InfluxDB 2 server: runs a query's statements and the functions
// from, range, filter, last, tail, limit, sort, pivot, group, sum, union and yield over the bucket's data.
using System.Text.RegularExpressions;

namespace InfluxDB.StandIn.Flux;

public delegate object Builtin(Dictionary<string, object> arguments, object piped);

public record UserFunction(FunctionExpr Definition, Dictionary<string, object> Closure);

public record BuiltinFunction(string Name, Builtin Body);

public class Interpreter
{
    private readonly Func<string, Bucket> findBucket;
    private readonly FluxTime now = new(Times.FromDateTimeOffset(DateTimeOffset.UtcNow));
    private readonly List<(string Name, List<Table> Tables)> results = new();
    private readonly HashSet<List<Table>> yielded = new();

    public Interpreter(Func<string, Bucket> findBucket)
    {
        this.findBucket = findBucket;
    }

    public List<(string Name, List<Table> Tables)> Run(string query)
    {
        var globals = new Dictionary<string, object>
        {
            ["from"] = new BuiltinFunction("from", From),
            ["range"] = new BuiltinFunction("range", Range),
            ["filter"] = new BuiltinFunction("filter", Filter),
            ["last"] = new BuiltinFunction("last", (_, piped) => Each(piped, t => t.Rows.Count > 0 ? [t.Rows[^1]] : [])),
            ["first"] = new BuiltinFunction("first", (_, piped) => Each(piped, t => t.Rows.Count > 0 ? [t.Rows[0]] : [])),
            ["tail"] = new BuiltinFunction("tail", (a, piped) => Each(piped, t => t.Rows.Skip(Math.Max(0, t.Rows.Count - (int)Int(a, "n"))).ToList())),
            ["limit"] = new BuiltinFunction("limit", (a, piped) => Each(piped, t => t.Rows.Take((int)Int(a, "n")).ToList())),
            ["sort"] = new BuiltinFunction("sort", Sort),
            ["pivot"] = new BuiltinFunction("pivot", Pivot),
            ["group"] = new BuiltinFunction("group", Group),
            ["sum"] = new BuiltinFunction("sum", Sum),
            ["union"] = new BuiltinFunction("union", Union),
            ["yield"] = new BuiltinFunction("yield", Yield),
        };
        var statements = Parser.Parse(query);
        foreach (var statement in statements)
        {
            switch (statement)
            {
                case Assignment assignment:
                    globals[assignment.Name] = Evaluate(assignment.Value, globals);
                    break;
                case ExpressionStatement expression:
                    // A stream left without yield is the query's result, as Flux yields it implicitly.
                    if (Evaluate(expression.Value, globals) is List<Table> stream && !yielded.Contains(stream))
                        results.Add(("_result", stream));
                    break;
                default:
                    throw new FluxException("return outside of a function");
            }
        }
        return results;
    }

    private object Evaluate(Expr expr, Dictionary<string, object> scope)
    {
        switch (expr)
        {
            case Literal literal:
                return literal.Value;
            case DurationLiteral duration:
                return ParseDuration(duration.Text);
            case Identifier identifier:
                return scope.TryGetValue(identifier.Name, out var value) ? value : throw new FluxException($"undefined identifier {identifier.Name}");
            case ArrayExpr array:
                return array.Items.Select(i => Evaluate(i, scope)).ToList();
            case IndexExpr index:
                return Member(Evaluate(index.Target, scope), Evaluate(index.Index, scope));
            case MemberExpr member:
                return Member(Evaluate(member.Target, scope), member.Name);
            case FunctionExpr function:
                return new UserFunction(function, scope);
            case CallExpr call:
                return Call(Evaluate(call.Callee, scope), Arguments(call, scope), null);
            case PipeExpr pipe:
                return Call(Evaluate(pipe.Call.Callee, scope), Arguments(pipe.Call, scope), Evaluate(pipe.Argument, scope));
            case UnaryExpr { Operator: "not" } not:
                return !Truth(Evaluate(not.Operand, scope));
            case UnaryExpr { Operator: "-" } negate:
                return Evaluate(negate.Operand, scope) switch
                {
                    FluxDuration d => d.Negate(),
                    long l => -l,
                    double d => -d,
                    var other => throw new FluxException($"cannot negate {other}")
                };
            case BinaryExpr { Operator: "and" } and:
                return Truth(Evaluate(and.Left, scope)) && Truth(Evaluate(and.Right, scope));
            case BinaryExpr { Operator: "or" } or:
                return Truth(Evaluate(or.Left, scope)) || Truth(Evaluate(or.Right, scope));
            case BinaryExpr binary:
                return Compare(binary.Operator, Evaluate(binary.Left, scope), Evaluate(binary.Right, scope));
        }
        throw new FluxException($"unsupported expression {expr.GetType().Name}");
    }

    private Dictionary<string, object> Arguments(CallExpr call, Dictionary<string, object> scope) =>
        call.Arguments.ToDictionary(a => a.Name, a => Evaluate(a.Value, scope));

    private object Call(object callee, Dictionary<string, object> arguments, object piped)
    {
        if (callee is BuiltinFunction builtin)
            return builtin.Body(arguments, piped);
        if (callee is not UserFunction function)
            throw new FluxException("not a function");
        var scope = new Dictionary<string, object>(function.Closure);
        foreach (var (name, defaultValue, pipe) in function.Definition.Parameters)
        {
            if (pipe)
                scope[name] = piped ?? throw new FluxException($"missing pipe argument {name}");
            else if (arguments.TryGetValue(name, out var value))
                scope[name] = value;
            else if (defaultValue != null)
                scope[name] = Evaluate(defaultValue, function.Closure);
            else
                throw new FluxException($"missing required argument {name}");
        }
        foreach (var statement in function.Definition.Body)
        {
            switch (statement)
            {
                case Assignment assignment:
                    scope[assignment.Name] = Evaluate(assignment.Value, scope);
                    break;
                case ReturnStatement ret:
                    return Evaluate(ret.Value, scope);
                case ExpressionStatement expression:
                    Evaluate(expression.Value, scope);
                    break;
            }
        }
        throw new FluxException("function returns nothing");
    }

    private static object Member(object target, object key) => target switch
    {
        Dictionary<string, object> record when key is string name => record.GetValueOrDefault(name),
        List<object> array when key is long i => i >= 0 && i < array.Count ? array[(int)i] : throw new FluxException("index out of bounds"),
        _ => throw new FluxException($"cannot index {target?.GetType().Name ?? "null"}")
    };

    private static bool Truth(object value) => value is bool b ? b : throw new FluxException("expected a boolean");

    private static object Compare(string op, object left, object right)
    {
        if (op is "=~" or "!~")
        {
            if (right is not Regex regex)
                throw new FluxException("the right side of a regular expression match must be a regular expression");
            var matches = left is string s && regex.IsMatch(s);
            return op == "=~" ? matches : left is string && !matches;
        }
        // A comparison with null is null in Flux, which a filter treats as false.
        if (left == null || right == null)
            return false;
        var order = (left, right) switch
        {
            (string a, string b) => string.CompareOrdinal(a, b),
            (long a, long b) => a.CompareTo(b),
            (double or long, double or long) => Convert.ToDouble(left).CompareTo(Convert.ToDouble(right)),
            (FluxTime a, FluxTime b) => a.CompareTo(b),
            (bool a, bool b) => a.CompareTo(b),
            _ => throw new FluxException($"cannot compare {left.GetType().Name} with {right.GetType().Name}")
        };
        return op switch
        {
            "==" => order == 0,
            "!=" => order != 0,
            "<" => order < 0,
            ">" => order > 0,
            "<=" => order <= 0,
            ">=" => order >= 0,
            _ => throw new FluxException($"unsupported operator {op}")
        };
    }

    private static FluxDuration ParseDuration(string text)
    {
        var months = 0;
        Int128 ns = 0;
        foreach (Match part in Regex.Matches(text, @"(\d+)(mo|ms|us|µs|ns|y|w|d|h|m|s)"))
        {
            var magnitude = long.Parse(part.Groups[1].Value);
            switch (part.Groups[2].Value)
            {
                case "y": months += (int)magnitude * 12; break;
                case "mo": months += (int)magnitude; break;
                case "w": ns += magnitude * 7 * 86_400_000_000_000L; break;
                case "d": ns += magnitude * 86_400_000_000_000L; break;
                case "h": ns += magnitude * 3_600_000_000_000L; break;
                case "m": ns += magnitude * 60_000_000_000L; break;
                case "s": ns += magnitude * 1_000_000_000L; break;
                case "ms": ns += magnitude * 1_000_000L; break;
                case "us" or "µs": ns += magnitude * 1_000L; break;
                case "ns": ns += magnitude; break;
            }
        }
        return new FluxDuration(months, ns);
    }

    private static long Int(Dictionary<string, object> arguments, string name) =>
        arguments.GetValueOrDefault(name) is long value ? value : throw new FluxException($"missing required argument {name}");

    private static List<Table> Stream(object piped) =>
        piped as List<Table> ?? throw new FluxException("expected a stream of tables as pipe argument");

    /// <summary>Applies a row selection to every table; tables left without rows are dropped.</summary>
    private static List<Table> Each(object piped, Func<Table, List<Dictionary<string, object>>> rows)
    {
        var output = new List<Table>();
        foreach (var table in Stream(piped))
        {
            var result = table.CloneEmpty();
            result.Rows.AddRange(rows(table));
            if (result.Rows.Count > 0)
                output.Add(result);
        }
        return output;
    }

    /// <summary>One table per series and field of the bucket, rows in time order.</summary>
    private object From(Dictionary<string, object> arguments, object piped)
    {
        var bucket = findBucket(arguments.GetValueOrDefault("bucket") as string ?? throw new FluxException("missing required argument bucket"));
        var output = new List<Table>();
        foreach (var (measurement, tags, points) in bucket.Snapshot())
        {
            foreach (var field in points.SelectMany(p => p.Fields.Keys).Distinct().OrderBy(f => f, StringComparer.Ordinal))
            {
                var table = new Table();
                var rows = points.Where(p => p.Fields.ContainsKey(field)).ToList();
                table.Columns.Add(new Column("_time", "dateTime:RFC3339", false));
                table.Columns.Add(new Column("_value", AnnotatedCsv.TypeOf(rows[0].Fields[field]), false));
                table.Columns.Add(new Column("_field", "string", true));
                table.Columns.Add(new Column("_measurement", "string", true));
                foreach (var tag in tags.Keys)
                    table.Columns.Add(new Column(tag, "string", true));
                foreach (var (time, fields) in rows)
                {
                    var row = new Dictionary<string, object>
                    {
                        ["_time"] = new FluxTime(time),
                        ["_value"] = fields[field],
                        ["_field"] = field,
                        ["_measurement"] = measurement
                    };
                    foreach (var tag in tags)
                        row[tag.Key] = tag.Value;
                    table.Rows.Add(row);
                }
                output.Add(table);
            }
        }
        return output;
    }

    private FluxTime TimeArgument(Dictionary<string, object> arguments, string name, FluxTime? fallback) =>
        arguments.GetValueOrDefault(name) switch
        {
            FluxTime time => time,
            FluxDuration duration => duration.AddTo(now),
            long seconds => new FluxTime(seconds * 1_000_000_000L),
            null when fallback.HasValue => fallback.Value,
            _ => throw new FluxException($"invalid argument {name}")
        };

    /// <summary>Rows with start &lt;= _time &lt; stop; the bounds join the group key as _start and _stop.</summary>
    private object Range(Dictionary<string, object> arguments, object piped)
    {
        var start = TimeArgument(arguments, "start", null);
        var stop = TimeArgument(arguments, "stop", now);
        var output = new List<Table>();
        foreach (var table in Stream(piped))
        {
            var result = new Table();
            result.Columns.Add(new Column("_start", "dateTime:RFC3339", true));
            result.Columns.Add(new Column("_stop", "dateTime:RFC3339", true));
            result.Columns.AddRange(table.Columns.Where(c => c.Name is not ("_start" or "_stop")));
            foreach (var row in table.Rows)
            {
                if (row.GetValueOrDefault("_time") is not FluxTime time || time.CompareTo(start) < 0 || time.CompareTo(stop) >= 0)
                    continue;
                result.Rows.Add(new Dictionary<string, object>(row) { ["_start"] = start, ["_stop"] = stop });
            }
            if (result.Rows.Count > 0)
                output.Add(result);
        }
        return output;
    }

    private object Filter(Dictionary<string, object> arguments, object piped)
    {
        var fn = arguments.GetValueOrDefault("fn") as UserFunction ?? throw new FluxException("missing required argument fn");
        var parameter = fn.Definition.Parameters.Single().Name;
        return Each(piped, t => t.Rows.Where(row => Truth(Call(fn, new Dictionary<string, object> { [parameter] = row }, null))).ToList());
    }

    private object Sort(Dictionary<string, object> arguments, object piped)
    {
        var columns = (arguments.GetValueOrDefault("columns") as List<object> ?? ["_value"]).Cast<string>().ToList();
        var descending = arguments.GetValueOrDefault("desc") is true;
        var comparer = Comparer<Dictionary<string, object>>.Create((a, b) =>
        {
            foreach (var column in columns)
            {
                var left = a.GetValueOrDefault(column);
                var right = b.GetValueOrDefault(column);
                var order = left == null ? (right == null ? 0 : -1) : right == null ? 1
                    : (bool)Compare("<", left, right) ? -1 : (bool)Compare(">", left, right) ? 1 : 0;
                if (order != 0)
                    return descending ? -order : order;
            }
            return 0;
        });
        return Each(piped, t => t.Rows.Order(comparer).ToList());
    }

    /// <summary>
    /// Rows of tables sharing the new group key (the old one without the column key) are joined by
    /// the row key; each column key value becomes a column holding the value column.
    /// </summary>
    private object Pivot(Dictionary<string, object> arguments, object piped)
    {
        var rowKey = (arguments.GetValueOrDefault("rowKey") as List<object> ?? throw new FluxException("missing required argument rowKey")).Cast<string>().ToList();
        var columnKey = (arguments.GetValueOrDefault("columnKey") as List<object> ?? throw new FluxException("missing required argument columnKey")).Cast<string>().ToList();
        var valueColumn = arguments.GetValueOrDefault("valueColumn") as string ?? throw new FluxException("missing required argument valueColumn");
        var groups = new Dictionary<string, (Table Table, Dictionary<string, Dictionary<string, object>> Rows)>();
        var order = new List<string>();
        foreach (var table in Stream(piped))
        {
            var groupColumns = table.GroupColumns.Where(c => !columnKey.Contains(c.Name)).ToList();
            foreach (var row in table.Rows)
            {
                var key = string.Join("\u0001", groupColumns.Select(c => c.Name + "=" + AnnotatedCsv.Format(row.GetValueOrDefault(c.Name), c.Type)));
                if (!groups.TryGetValue(key, out var group))
                {
                    var result = new Table();
                    result.Columns.AddRange(groupColumns);
                    foreach (var name in rowKey)
                        result.AddColumn(table.Find(name) ?? throw new FluxException($"no column {name}"));
                    groups[key] = group = (result, new Dictionary<string, Dictionary<string, object>>());
                    order.Add(key);
                }
                var rowId = string.Join("\u0001", rowKey.Select(name => AnnotatedCsv.Format(row.GetValueOrDefault(name), "")));
                if (!group.Rows.TryGetValue(rowId, out var output))
                {
                    output = groupColumns.Concat(rowKey.Select(table.Find)).ToDictionary(c => c.Name, c => row.GetValueOrDefault(c.Name));
                    group.Rows[rowId] = output;
                    group.Table.Rows.Add(output);
                }
                var newColumn = string.Join("_", columnKey.Select(name => AnnotatedCsv.Format(row.GetValueOrDefault(name), "")));
                group.Table.AddColumn(new Column(newColumn, table.Find(valueColumn)?.Type ?? "string", false));
                output[newColumn] = row.GetValueOrDefault(valueColumn);
            }
        }
        return order.Select(k => groups[k].Table).ToList();
    }

    /// <summary>Regroups the rows of all tables by the given columns; with none, into one table.</summary>
    private object Group(Dictionary<string, object> arguments, object piped)
    {
        var columns = (arguments.GetValueOrDefault("columns") as List<object> ?? []).Cast<string>().ToList();
        var groups = new Dictionary<string, Table>();
        var order = new List<string>();
        foreach (var table in Stream(piped))
        {
            foreach (var row in table.Rows)
            {
                var key = string.Join("\u0001", columns.Select(c => c + "=" + AnnotatedCsv.Format(row.GetValueOrDefault(c), "")));
                if (!groups.TryGetValue(key, out var result))
                {
                    groups[key] = result = new Table();
                    order.Add(key);
                }
                foreach (var column in table.Columns)
                    result.AddColumn(column with { IsGroup = columns.Contains(column.Name) });
                result.Rows.Add(row);
            }
        }
        return order.Select(k => groups[k]).ToList();
    }

    /// <summary>One row per table: its group key and the sum of its non-null values.</summary>
    private object Sum(Dictionary<string, object> arguments, object piped)
    {
        var column = arguments.GetValueOrDefault("column") as string ?? "_value";
        var output = new List<Table>();
        foreach (var table in Stream(piped))
        {
            var result = new Table();
            result.Columns.AddRange(table.GroupColumns);
            var type = table.Find(column)?.Type ?? "double";
            result.Columns.Add(new Column(column, type, false));
            var values = table.Rows.Select(r => r.GetValueOrDefault(column)).Where(v => v != null).ToList();
            object sum = type == "long" ? values.Sum(v => (long)v) : values.Sum(Convert.ToDouble);
            var row = table.GroupColumns.ToDictionary(c => c.Name, c => table.Rows[0].GetValueOrDefault(c.Name));
            row[column] = sum;
            result.Rows.Add(row);
            output.Add(result);
        }
        return output;
    }

    /// <summary>The tables of all streams; tables with one group key are merged.</summary>
    private object Union(Dictionary<string, object> arguments, object piped)
    {
        var streams = arguments.GetValueOrDefault("tables") as List<object> ?? throw new FluxException("missing required argument tables");
        var merged = new Dictionary<string, Table>();
        var order = new List<string>();
        foreach (var table in streams.SelectMany(s => Stream(s)))
        {
            var key = table.GroupKey;
            if (!merged.TryGetValue(key, out var result))
            {
                merged[key] = result = table.CloneEmpty();
                order.Add(key);
            }
            foreach (var column in table.Columns)
                result.AddColumn(column);
            result.Rows.AddRange(table.Rows);
        }
        return order.Select(k => merged[k]).ToList();
    }

    private object Yield(Dictionary<string, object> arguments, object piped)
    {
        var stream = Stream(piped);
        results.Add((arguments.GetValueOrDefault("name") as string ?? "_result", stream));
        yielded.Add(stream);
        return stream;
    }
}
