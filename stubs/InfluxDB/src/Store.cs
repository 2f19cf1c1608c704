// Stands in for the storage of an InfluxDB 2 server: organizations, buckets, series of points (a measurement
// with a tag set) holding field values per timestamp, written in line protocol and deleted by predicate.
using System.Globalization;
using System.Text;

namespace InfluxDB.StandIn;

public class Organization(string id, string name)
{
    public string Id { get; } = id;
    public string Name { get; } = name;
    public DateTimeOffset Created { get; } = DateTimeOffset.UtcNow;
}

public class Store
{
    private readonly List<Organization> organizations = new();
    private readonly List<Bucket> buckets = new();

    public Store(string organization)
    {
        organizations.Add(new Organization(NewId(), organization));
    }

    public IReadOnlyList<Organization> Organizations
    {
        get { lock (organizations) return organizations.ToArray(); }
    }

    public IReadOnlyList<Bucket> Buckets
    {
        get { lock (buckets) return buckets.ToArray(); }
    }

    public Organization FindOrganization(string name, string id) =>
        Organizations.FirstOrDefault(o => (name == null || o.Name == name) && (id == null || o.Id == id) && (name != null || id != null));

    public Bucket CreateBucket(Organization organization, string name)
    {
        var bucket = new Bucket(NewId(), organization.Id, name);
        lock (buckets) buckets.Add(bucket);
        return bucket;
    }

    private static string NewId() => Guid.NewGuid().ToString("N")[..16];
}

/// <summary>
/// One series: a measurement and its tags; its points are field values by timestamp (nanoseconds).
/// </summary>
public class Series(string measurement, SortedDictionary<string, string> tags)
{
    public string Measurement { get; } = measurement;
    public SortedDictionary<string, string> Tags { get; } = tags;
    public SortedDictionary<long, Dictionary<string, object>> Points { get; } = new();
    public string Key { get; } = measurement + "," + string.Join(",", tags.Select(t => t.Key + "=" + t.Value));
}

public class Bucket(string id, string orgId, string name)
{
    private readonly Dictionary<string, Series> series = new();

    public string Id { get; } = id;
    public string OrgId { get; } = orgId;
    public string Name { get; } = name;
    public DateTimeOffset Created { get; } = DateTimeOffset.UtcNow;

    /// <summary>
    /// A point repeating a series and timestamp overwrites the fields it carries.
    /// </summary>
    public void Write(string measurement, SortedDictionary<string, string> tags, Dictionary<string, object> fields, long time)
    {
        lock (series)
        {
            var key = new Series(measurement, tags);
            if (!series.TryGetValue(key.Key, out var target))
                series[key.Key] = target = key;
            if (!target.Points.TryGetValue(time, out var point))
                target.Points[time] = point = new Dictionary<string, object>();
            foreach (var field in fields)
                point[field.Key] = field.Value;
        }
    }

    /// <summary>
    /// A copy of every series, for a query to read while writes go on.
    /// </summary>
    public List<(string Measurement, SortedDictionary<string, string> Tags, List<(long Time, Dictionary<string, object> Fields)> Points)> Snapshot()
    {
        lock (series)
            return series.Values.Select(s => (s.Measurement, new SortedDictionary<string, string>(s.Tags),
                s.Points.Select(p => (p.Key, new Dictionary<string, object>(p.Value))).ToList())).ToList();
    }

    /// <summary>
    /// Removes the points from start to stop (both included) of the series the predicate matches.
    /// </summary>
    public void Delete(Int128 start, Int128 stop, Func<string, IReadOnlyDictionary<string, string>, bool> predicate)
    {
        lock (series)
        {
            foreach (var s in series.Values.Where(s => predicate(s.Measurement, s.Tags)).ToArray())
            {
                foreach (var time in s.Points.Keys.Where(t => t >= start && t <= stop).ToArray())
                    s.Points.Remove(time);
                if (s.Points.Count == 0)
                    series.Remove(s.Key);
            }
        }
    }
}

/// <summary>
/// Times as nanoseconds since the Unix epoch, wide enough for any date a query may name.
/// </summary>
public static class Times
{
    private static readonly long EpochTicks = DateTimeOffset.UnixEpoch.UtcTicks;

    public static Int128 FromDateTimeOffset(DateTimeOffset time) => ((Int128)time.UtcTicks - EpochTicks) * 100;

    public static DateTimeOffset ToDateTimeOffset(Int128 ns)
    {
        var ticks = (long)(ns / 100 + EpochTicks);
        return new DateTimeOffset(Math.Clamp(ticks, DateTimeOffset.MinValue.UtcTicks, DateTimeOffset.MaxValue.UtcTicks), TimeSpan.Zero);
    }

    /// <summary>
    /// An RFC 3339 time with up to nine fraction digits; one without an offset is taken as UTC.
    /// </summary>
    public static Int128 Parse(string text)
    {
        var match = System.Text.RegularExpressions.Regex.Match(text?.Trim() ?? "",
            @"^(\d{4}-\d{2}-\d{2}T\d{2}:\d{2}:\d{2})(?:\.(\d{1,9}))?(Z|[+-]\d{2}:\d{2})?$");
        if (!match.Success)
            throw new FormatException($"invalid time \"{text}\"");
        var seconds = DateTime.ParseExact(match.Groups[1].Value, "yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
        var zone = match.Groups[3].Value;
        var offset = zone is "" or "Z" ? TimeSpan.Zero : TimeSpan.Parse(zone.TrimStart('+'), CultureInfo.InvariantCulture);
        var fraction = match.Groups[2].Success ? long.Parse(match.Groups[2].Value.PadRight(9, '0'), CultureInfo.InvariantCulture) : 0;
        return FromDateTimeOffset(new DateTimeOffset(seconds, offset)) + fraction;
    }

    /// <summary>
    /// RFC 3339 with as many fraction digits as needed (up to nine), in UTC.
    /// </summary>
    public static string Format(Int128 ns)
    {
        var time = ToDateTimeOffset(ns);
        var rest = (long)(((ns % 100) + 100) % 100);
        var fraction = (time.UtcTicks % TimeSpan.TicksPerSecond * 100 + rest).ToString("D9", CultureInfo.InvariantCulture).TrimEnd('0');
        return time.UtcDateTime.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture) + (fraction.Length > 0 ? "." + fraction : "") + "Z";
    }
}

/// <summary>
/// The line protocol: measurement[,tag=value...] field=value[,field=value...] [timestamp].
/// </summary>
public static class LineProtocol
{
    public static void Write(Bucket bucket, string body, string precision)
    {
        var multiplier = precision switch
        {
            "ns" => 1L, "us" => 1_000L, "ms" => 1_000_000L, "s" => 1_000_000_000L,
            _ => throw new FormatException($"invalid precision \"{precision}\"")
        };
        foreach (var raw in body.Split('\n'))
        {
            var line = raw.TrimEnd('\r');
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith('#'))
                continue;
            var parts = SplitUnescaped(line, ' ', quotes: true);
            if (parts.Count < 2 || parts.Count > 3)
                throw new FormatException($"unable to parse '{line}'");
            var head = SplitUnescaped(parts[0], ',', quotes: false);
            var measurement = Unescape(head[0]);
            var tags = new SortedDictionary<string, string>(StringComparer.Ordinal);
            foreach (var tag in head.Skip(1))
            {
                var kv = SplitUnescaped(tag, '=', quotes: false);
                if (kv.Count != 2)
                    throw new FormatException($"invalid tag '{tag}'");
                tags[Unescape(kv[0])] = Unescape(kv[1]);
            }
            var fields = new Dictionary<string, object>();
            foreach (var field in SplitUnescaped(parts[1], ',', quotes: true))
            {
                var kv = SplitUnescaped(field, '=', quotes: true);
                if (kv.Count != 2)
                    throw new FormatException($"invalid field '{field}'");
                fields[Unescape(kv[0])] = FieldValue(kv[1]);
            }
            var time = parts.Count == 3
                ? long.Parse(parts[2], CultureInfo.InvariantCulture) * multiplier
                : (long)Times.FromDateTimeOffset(DateTimeOffset.UtcNow);
            bucket.Write(measurement, tags, fields, time);
        }
    }

    private static object FieldValue(string text)
    {
        if (text.StartsWith('"'))
            return text[1..^1].Replace("\\\"", "\"").Replace("\\\\", "\\");
        if (text.EndsWith('i'))
            return long.Parse(text[..^1], CultureInfo.InvariantCulture);
        if (text.EndsWith('u'))
            return (long)ulong.Parse(text[..^1], CultureInfo.InvariantCulture);
        switch (text)
        {
            case "t" or "T" or "true" or "True" or "TRUE": return true;
            case "f" or "F" or "false" or "False" or "FALSE": return false;
        }
        return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    private static List<string> SplitUnescaped(string text, char separator, bool quotes)
    {
        var result = new List<string>();
        var current = new StringBuilder();
        var quoted = false;
        for (var i = 0; i < text.Length; i++)
        {
            var c = text[i];
            if (c == '\\' && i + 1 < text.Length)
            {
                current.Append(c).Append(text[++i]);
                continue;
            }
            if (quotes && c == '"')
                quoted = !quoted;
            if (c == separator && !quoted)
            {
                result.Add(current.ToString());
                current.Clear();
                continue;
            }
            current.Append(c);
        }
        result.Add(current.ToString());
        return result;
    }

    private static string Unescape(string text) =>
        text.Replace("\\,", ",").Replace("\\=", "=").Replace("\\ ", " ").Replace("\\\\", "\\");
}

/// <summary>
/// A delete predicate: key=value and key!=value terms joined by AND; values quoted or bare. An empty
/// predicate matches every series.
/// </summary>
public static class DeletePredicate
{
    public static Func<string, IReadOnlyDictionary<string, string>, bool> Parse(string text)
    {
        if (string.IsNullOrWhiteSpace(text))
            return (_, _) => true;
        var terms = System.Text.RegularExpressions.Regex.Split(text.Trim(), @"\s+and\s+|\s+and$|^and\s+", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        var checks = new List<Func<string, IReadOnlyDictionary<string, string>, bool>>();
        foreach (var term in terms)
        {
            var match = System.Text.RegularExpressions.Regex.Match(term, "^\\s*([A-Za-z_][\\w]*)\\s*(!=|=)\\s*(\"(?:[^\"\\\\]|\\\\.)*\"|[^\\s\"]+)\\s*$");
            if (!match.Success)
                throw new FormatException($"invalid predicate \"{text}\": cannot parse \"{term}\"");
            var key = match.Groups[1].Value;
            var equal = match.Groups[2].Value == "=";
            var value = match.Groups[3].Value;
            if (value.StartsWith('"'))
                value = value[1..^1].Replace("\\\"", "\"");
            checks.Add((measurement, tags) =>
            {
                var actual = key == "_measurement" ? measurement : tags.GetValueOrDefault(key);
                return (actual == value) == equal;
            });
        }
        return (measurement, tags) => checks.All(c => c(measurement, tags));
    }
}
