/*
 * Generic projection from a stored subprogram record to a journal model, copying the ids,
 * subprogram text, start date and end date.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Repository;
using System;
using System.Linq.Expressions;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class SubProgramRecordJournalMapper<TDto>: MapperBase<SubProgramRecord, TDto> where TDto : class, ISubProgramRecordJournalModel, new()
    {
        protected override Expression<Func<SubProgramRecord, TDto>> MapExpression => entity => new TDto
        {
            Id = entity.Id,
            DriverIdentifier = entity.DriverIdentifier,
            EventIdentifier = entity.DriverStateIdentifier,
            SubProgram = entity.SubProgram,
            StartDate = entity.StartDate,
            EndDate = entity.EndDate,
            Channel = entity.Number
        };
    }
}
