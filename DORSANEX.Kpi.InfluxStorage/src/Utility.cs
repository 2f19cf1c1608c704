/*
 * Builds Flux query text by string concatenation and maps InfluxRecord properties to their column
 * names. Each extension appends one pipeline stage to the expression it receives, so calls chain
 * in the order the stages run.
 */
namespace DORSANEX.Kpi.InfluxStorage;

using System.Linq.Expressions;
using System.Reflection;
using System.Text.Json;
using InfluxDB.Client.Core;

public static class Utility
{
    /// <summary>
    /// For ids 3 and 17 this yields /^3$|^17$/, a regex that matches only those exact ids.
    /// </summary>
    public static string BuildRegexForList(long[] equipmentIds) =>
        $"/{string.Join("|", equipmentIds.Select(e => $"^{e}$"))}/";

    public static string ContextIdTag { get; } = FlexQueryExtensions.GetMember<InfluxRecord>(r => r.ContextId);
    public static string EquipmentIdTag { get; } = FlexQueryExtensions.GetMember<InfluxRecord>(r => r.EquipmentId);
    public static string ValueIdTag { get; } = FlexQueryExtensions.GetMember<InfluxRecord>(r => r.ValueId);

}

public static class FlexQueryExtensions
{
    public static DateTimeOffset MinTimestamp { get; } = DateTimeOffset.Parse("1970-01-01T00:00:00Z");
    public static DateTimeOffset MaxTimestamp { get; } = DateTimeOffset.Parse("2100-01-01T00:00:00Z");

    /// <summary>
    /// With a name this appends yield(name: "pre"); DoRequestAsync finds tables by that name.
    /// </summary>
    public static string Yield(this string ex, string name = null) =>
        ex + "\n|> yield(" + (name is null ? "" : FuncParameter("name", name)) + ")";

    public static string SelectFields<T>(this string ex, params Expression<Func<T, object>>[] fields) =>
        ex.SelectFields(Array.ConvertAll(fields, GetMember));

    /// <summary>
    /// For Area this appends a filter keeping rows whose _field is "area"; several fields are
    /// joined with or.
    /// </summary>
    public static string SelectFields(this string ex, params string[] fields) =>
        ex + "|> filter(fn: (r) => " + string.Join(" or ", fields.Select(f => "r[\"_field\"] == " + "\"" + f + "\"")) + ")";

    /// <summary>
    /// group() merges all series into one table, so sum() returns a single total row.
    /// </summary>
    public static string Sum(this string ex) =>
        ex + "\n|> group() |> sum()";

    public static string PivotFieldsAndGroup(this string ex) =>
        ex.PivotFields() + "\n|> group()";

    public static string PivotFields(this string ex) =>
        ex + "\n|> pivot(rowKey:[\"_time\"], columnKey: [\"_field\"], valueColumn: \"_value\")";

    public static string SortByTime(this string ex) =>
        ex + "\n|> sort(columns:[\"_time\"])";

    public static string Tail(this string ex, int n) =>
        ex + "\n|> tail(" + FuncParameter("n", n) + ")";

    public static string Filter(this string ex, string fn) =>
        ex + "\n|> filter(fn: " + fn + ")";

    public static string RangeFromBucket(string bucket, string v1, string v2) =>
        $"from(bucket: \"{bucket}\")\n|> range(start: {v1}, stop: {v2})";

    public static string Union(params string[] tables) =>
        "union(tables:[" + string.Join(", ", tables) + "])";

    /// <summary>
    /// JSON serialization gives ISO 8601 text with its offset; trimming the quotes leaves a bare
    /// Flux time literal.
    /// </summary>
    public static string GetTimeString(this DateTimeOffset dateTimeOffset) =>
        JsonSerializer.Serialize(dateTimeOffset).Trim('"');

    // This evil function tries to understand mess from InfluxDB library
    // which is forces to use string
    public static string GetMember<T>(Expression<Func<T, object>> f)
    {
        // A value-type property such as Area is boxed to object, so the lambda body is a Convert
        // whose operand holds the member.
        var infoMember =
            ((f.Body as MemberExpression) ?? (((UnaryExpression)f.Body).Operand as MemberExpression)).Member;
        var col = infoMember.GetCustomAttributes<Column>().SingleOrDefault();
        // Timestamp columns return "time"; other columns return their column name, or the property
        // name when the attribute gives none.
        return col?.IsTimestamp == true ? "time" : col?.Name ?? infoMember.Name;
    }

    static string FuncParameter(string parName, string value) => parName + ": \"" + value + "\"";
    static string FuncParameter(string parName, int value) => $"{parName}: {value}";
}
