using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Runtime;
using DORSANEX.Kpi.Runtime.Dataflow;
using DORSANEX.Kpi.Runtime.Parsing;
using DORSANEX.Kpi.Services;
using Sprache;
using Xunit;

namespace DORSANEX.Kpi.Runtime.Tests;

public class DerivedValueTests
{
    private const long A = 1, B = 2, C = 3, Derived = 10, Other = 11;

    /// <summary>
    /// Totals service over fixed aggregates of the basic values a and b, and with another definition
    /// a second configuration over its basic value c.
    /// </summary>
    private class GivenTotals(string definition, string otherDefinition = null) : TotalValuesServiceBase
    {
        protected override Contracts.Configuration[] GetConfigurationsOfDescriptions(long[] descriptionIds) =>
        [
            new Contracts.Configuration
            {
                Id = 7,
                Name = "line",
                BasicValues =
                [
                    new BasicValueDescription { Id = A, Name = "a", Content = "a", Metadata = ValueMetadata.Empty },
                    new BasicValueDescription { Id = B, Name = "b", Content = "b", Metadata = ValueMetadata.Empty }
                ],
                DerivedValues =
                [
                    new ValueDescription { Id = Derived, Name = "d", Content = definition, Metadata = ValueMetadata.Empty }
                ]
            },
            .. otherDefinition == null ? [] : new[]
            {
                new Contracts.Configuration
                {
                    Id = 8,
                    Name = "cell",
                    BasicValues = [new BasicValueDescription { Id = C, Name = "c", Content = "c", Metadata = ValueMetadata.Empty }],
                    DerivedValues = [new ValueDescription { Id = Other, Name = "e", Content = otherDefinition, Metadata = ValueMetadata.Empty }]
                }
            }
        ];

        public override Task<AggregateValuesResult> GetTotalValueOfAsync(long configId, AggregateValuesRequest request) =>
            Task.FromResult(AggregateValuesResult.Constant((request.DescriptionId, request.Aggregation) switch
            {
                (A, Aggregation.Sum) => 3,
                (B, Aggregation.Average) => 2,
                (C, Aggregation.Sum) => 5,
                _ => double.NaN
            }));
    }

    private static async Task<TotalValue> TotalAsync(string definition)
    {
        var period = new Period { Start = DateTimeOffset.UnixEpoch, End = DateTimeOffset.UnixEpoch.AddHours(1) };
        var request = new ValuesRequest([Derived], [new AggregationRange([5], [period])], null, CancellationToken.None);
        return (await new GivenTotals(definition).GetTotalValuesAsync(request)).Single();
    }

    [Fact]
    public async Task Definition_is_evaluated_with_precedence_functions_and_aggregations()
    {
        // sum(a) = 3, avg(b) = 2: 3 + 2 * 2 ^ 2 - max(2, 1) / 2 = 10
        var total = await TotalAsync("sum(a) + max(avg(b), 1) * 2 ^ 2 - max(avg(b), 1) / 2");

        Assert.Empty(total.ExecutionInfo.Exceptions);
        Assert.Equal(10, total.Value);

        // 30sec is half a minute, round(0.5) = 1; "+" binds before "??", so 1 + NaN falls back to 9.
        var parser = new ExpressionsParser(_ => true);
        var x = new Dictionary<string, double> { ["x"] = 2 };
        Assert.Equal(9, Runtime.Evaluating.Utility.Evaluate(parser.ParseExpression("round((x - 1) * 30sec) + (x > 2 ? 7) ?? 9"), x));
        Assert.Equal(10, Runtime.Evaluating.Utility.Evaluate(parser.ParseExpression("round((x - 1) * 30sec) + ((x > 2 ? 7) ?? 9)"), x));
    }

    [Fact]
    public async Task Definition_errors_are_reported()
    {
        var unparsed = await TotalAsync("sum(a) + sum(b) +");
        var parseError = Assert.Single(unparsed.ExecutionInfo.Exceptions);
        Assert.Equal(nameof(ParseException), parseError.Type);
        // The parser reports the column of the dangling "+" (Line 1, Column 17).
        Assert.Equal("17", parseError.Properties["position"]);
        Assert.Throws<ParseException>(() => new DefinitionParser().Parse("a * (b"));

        var unknown = await TotalAsync("sum(a) + sum(z)");
        Assert.Contains(unknown.ExecutionInfo.Exceptions, e => e.Type == nameof(UnknownVariableException));
        Assert.True(double.IsNaN(unknown.Value));
    }

    [Fact]
    public void Request_joins_adjacent_periods_and_leaves_the_callers_periods_as_they_were()
    {
        var first = new Period { Start = DateTimeOffset.UnixEpoch, End = DateTimeOffset.UnixEpoch.AddHours(1) };
        var second = new Period { Start = first.End, End = first.End.AddHours(1) };
        var request = new ValuesRequest([Derived], [new AggregationRange([5], [first, second])], null, CancellationToken.None);

        var joined = Assert.Single(Assert.Single(request.AggregationRanges).Periods);
        Assert.Equal((first.Start, second.End), (joined.Start, joined.End));
        Assert.Equal(DateTimeOffset.UnixEpoch.AddHours(1), first.End);
    }

    [Fact]
    public async Task Totals_of_two_configurations_are_each_evaluated_on_their_own_values()
    {
        var period = new Period { Start = DateTimeOffset.UnixEpoch, End = DateTimeOffset.UnixEpoch.AddHours(1) };
        var request = new ValuesRequest([Derived, Other], [new AggregationRange([5, 6], [period])], null, CancellationToken.None);
        var totals = (await new GivenTotals("sum(a)", "sum(c) * 2").GetTotalValuesAsync(request)).ToArray();

        Assert.Equal([(5L, Derived, 3d), (5L, Other, 10d), (6L, Derived, 3d), (6L, Other, 10d)],
            totals.Select(t => (t.Equipment, t.DescriptionId, t.Value)));
        Assert.All(totals, t => Assert.Empty(t.ExecutionInfo.Exceptions));
        // Each total lists the one request its own evaluation made.
        Assert.All(totals, t => Assert.Single(t.ExecutionInfo.Requests));
    }
}
