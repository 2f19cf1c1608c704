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
    private const long A = 1, B = 2, Derived = 10;

    /// <summary>
    /// Totals service over fixed aggregates of the basic values a and b.
    /// </summary>
    private class GivenTotals(string definition) : TotalValuesServiceBase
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
            }
        ];

        public override Task<AggregateValuesResult> GetTotalValueOfAsync(long configId, AggregateValuesRequest request) =>
            Task.FromResult(AggregateValuesResult.Constant((request.DescriptionId, request.Aggregation) switch
            {
                (A, Aggregation.Sum) => 3,
                (B, Aggregation.Average) => 2,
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
        var unparsed = await TotalAsync("sum(a) +");
        Assert.Equal(nameof(ParseException), Assert.Single(unparsed.ExecutionInfo.Exceptions).Type);
        Assert.Throws<ParseException>(() => new DefinitionParser().Parse("a * (b"));

        var unknown = await TotalAsync("sum(a) + sum(z)");
        Assert.Contains(unknown.ExecutionInfo.Exceptions, e => e.Type == nameof(UnknownVariableException));
        Assert.True(double.IsNaN(unknown.Value));
    }
}
