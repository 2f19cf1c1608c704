/*
 * Runs one KPI interval request inside a session and transaction. It resolves the measurement
 * functions for the description and equipment and preloads their related data in batches. It then
 * hands them, with the periods, to the subclass's BuildResult and passes the resulting query to
 * ProcessIntervals before committing.
 */
using DORSANEX.Kpi.Contracts;
using Lanlafen.Orm;

namespace DORSANEX.Kpi.Entities.Services;

internal abstract class RequestBase
{
    public required Domain Domain { get; init; }
    public long DescriptionId { get; init; }
    public required long[] EquipmentIds { get; init; }
    public required Period[] Periods { get; init; }
    /// <summary>
    /// Runs while the session and transaction are still open; the transaction is completed only
    /// after the returned task finishes.
    /// </summary>
    public required Func<IQueryable<IntervalValue>, Task> ProcessIntervals { get; init; }

    public async Task HandleAsync()
    {
        await using (var session = await Domain.OpenSessionAsync())
        using (var sessionScope = session.Activate())
        await using (var tx = await session.OpenTransactionAsync())
        {
            var tagProviderFactory = new TagProviderFactory();

            var functionQueries =
                new FunctionsQueries();

            var functionsQry = functionQueries.GetFunctions(DescriptionId, EquipmentIds);

            // Throws ArgumentOutOfRangeException when more than 100,000 periods are given; exactly
            // 100,000 pass.
            var periodsQry = GuardQuery(Periods.AsQueryable(), Periods.Length, 100_000);

            var rulesQry = tagProviderFactory.QueryForFunctions(session.Query, functionsQry);

            var source = rulesQry;

            var allTags = rulesQry.Select(s => s.Enumerator.Children.Select(c => c.Function).OfType<FolderFunction>()
                .SelectMany(ff => ff.Items));
            functionQueries.LoadFunctionsInfosInBatch(session, allTags);

            // Materialized to an array, so the batch loaders and BuildResult all receive the same
            // function instances.
            var values = source.Select(v => v.Function).OfType<MeasurementFunction>().ToArray();

            functionQueries.LoadEoHeapsInBatch(session, values);
            functionQueries.LoadViewTablesInBatch(session, values);

            var queryResult = BuildResult(session, periodsQry, values.AsQueryable());

            await ProcessIntervals(queryResult);

            // Reached only when ProcessIntervals returns without throwing; otherwise disposal
            // leaves the transaction uncompleted.
            tx.Complete();
        }
    }

    /// <summary>
    /// Lets the query through while it holds no more than max elements.
    /// </summary>
    private static IQueryable<T> GuardQuery<T>(IQueryable<T> query, int count, int max) =>
        count <= max ? query : throw new ArgumentOutOfRangeException(nameof(count), count, $"At most {max} elements are allowed");

    protected abstract IQueryable<IntervalValue> BuildResult(Session session, IQueryable<Period> periodsQry,
        IQueryable<Function> values);
}
