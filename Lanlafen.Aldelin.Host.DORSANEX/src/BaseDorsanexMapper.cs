/*
 * Base for mappers between a domain type and a DTO: a subclass supplies one expression tree,
 * compiled once per instance for in-memory mapping and passed as is to Select for queries.
 */
using System.Linq.Expressions;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public abstract class BaseDorsanexMapper<TDto, TDomain> : IDorsanexMapper <TDto, TDomain> where TDomain : class
{
    public BaseDorsanexMapper()
    {
        // The abstract MappingExpression runs from the base constructor, so it must not rely on
        // state set in a subclass constructor body.
        _compiledMapExpression = MappingExpression().Compile();
    }

    private readonly Func<TDomain, TDto> _compiledMapExpression;

    protected abstract Expression<Func<TDomain, TDto>> MappingExpression();
    public abstract TDomain Map(TDto dto, TDomain entity = null);

    /// <summary>
    /// The uncompiled expression lets a LINQ provider translate the mapping instead of running the
    /// delegate.
    /// </summary>
    public virtual IQueryable<TDto> Map(IQueryable<TDomain> fields) =>
        fields.Select(MappingExpression());
    public virtual TDto Map(TDomain entity) =>
        _compiledMapExpression.Invoke(entity);
}
