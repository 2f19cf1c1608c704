using System.Linq.Expressions;

namespace DORSANEX.Core.Extensions;

public static class QueryableExtensions
{
    /// <summary>
    /// Applies the predicate only when the condition holds; otherwise the query is returned as it is.
    /// </summary>
    public static IQueryable<T> WhereOnCondition<T>(this IQueryable<T> query, bool condition, Expression<Func<T, bool>> predicate)
    {
        return condition ? query.Where(predicate) : query;
    }

    /// <summary>
    /// Applies the predicate only when the condition holds, for sequences already in memory.
    /// </summary>
    public static IEnumerable<T> WhereOnCondition<T>(this IEnumerable<T> source, bool condition, Func<T, bool> predicate)
    {
        return condition ? source.Where(predicate) : source;
    }
}
