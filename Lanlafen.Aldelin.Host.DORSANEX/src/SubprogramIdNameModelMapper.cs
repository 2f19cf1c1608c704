/*
 * Projects a subprogram entity to an id-name pair through an expression; a null entity yields null
 * rather than a pair.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SubprogramIdNameModelMapper : MapperBase<ReferenceBookOfSubprograms, IdNameModel>
{
    protected override Expression<Func<ReferenceBookOfSubprograms, IdNameModel>> MapExpression =>
        entity => entity == null ? null : new IdNameModel
        {
            Id = entity.Id,
            Name = entity.Name
        };
}
