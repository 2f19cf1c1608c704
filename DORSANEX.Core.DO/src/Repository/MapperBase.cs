/*
 * Maps an entity to another type from one expression: queries receive the expression itself for
 * projection, while single objects use a delegate compiled from it on first use and then cached.
 */
using DORSANEX.Core.Mapping;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using Lanlafen.Orm;

namespace DORSANEX.Core.DO.Repository
{
    public abstract class MapperBase<TFrom, TTo> : IMapperBase<TFrom, TTo>
        where TFrom : Entity
    {
        private readonly Lazy<Func<TFrom, TTo>> mapFunc;

        protected MapperBase()
        {
            this.mapFunc = new Lazy<Func<TFrom, TTo>>(() => MapExpression.Compile());
        }

        protected abstract Expression<Func<TFrom, TTo>> MapExpression { get; }

        public virtual IQueryable<TTo> MapQuery(IQueryable<TFrom> query)
        {
            return query.Select(MapExpression);
        }

        [return: NotNullIfNotNull("source")]
        public virtual TTo Map(TFrom source)
        {
            // A null source short-circuits to the default of TTo without compiling or calling the
            // delegate.
            return source is null ? default : this.mapFunc.Value(source);
        }
    }
}
