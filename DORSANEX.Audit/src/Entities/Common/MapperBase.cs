/*
 * Compiles MapExpression once and reuses the delegate in Map. A null input gives default.
 */
using System;
using System.Linq.Expressions;

namespace DORSANEX.Audit.Entities.Common;

public abstract class MapperBase<TFrom, TTo> : IMapperBase<TFrom, TTo>
{
    public abstract Expression<Func<TFrom, TTo>> MapExpression { get; }

    private readonly Func<TFrom, TTo> mapFunc;

    public TTo Map(TFrom message)
    {
        return message == null ? default : mapFunc.Invoke(message);
    }
    
    public MapperBase()
    {
        // The abstract property is read inside the base constructor, so an override must not rely
        // on fields set by the subclass constructor.
        mapFunc = MapExpression.Compile();
    }
}
