/*
 * Maps one type to another from a single expression that works in queries and, once compiled, on
 * objects in memory.
 */
using System;
using System.Linq.Expressions;

namespace DORSANEX.Messenger.Domain.Common
{
    public interface IMapperBase<TFrom, TTo>
    {
        Expression<Func<TFrom, TTo>> MapExpression { get; }

        TTo Map(TFrom message);
    }

    public abstract class MapperBase<TFrom, TTo> : IMapperBase<TFrom, TTo>
    {
        public abstract Expression<Func<TFrom, TTo>> MapExpression { get; }

        private readonly Func<TFrom, TTo> mapFunc;

        public MapperBase()
        {
            // MapExpression is read here, before a derived constructor body runs, so it must not
            // rely on state set there.
            mapFunc = MapExpression.Compile();
        }

        public TTo Map(TFrom message)
        {
            return message != null ? mapFunc(message) : default;
        }
    }
}
