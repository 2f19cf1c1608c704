/*
 * Generic projection from a stored signal record to any journal model type that has a
 * parameterless constructor. It copies the id, driver identifier, date, name and description.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Repository;
using System;
using System.Linq.Expressions;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class SignalRecordJournalMapper<TDto>: MapperBase<SignalRecord, TDto> where TDto : class, ISignalRecordJournalModel, new()
    {
        /// <summary>
        /// Only these five members are set; any other members of TDto keep their default values.
        /// </summary>
        protected override Expression<Func<SignalRecord, TDto>> MapExpression => entity => new TDto
        {
            Id = entity.Id,
            DriverIdentifier = entity.DriverIdentifier,
            Date = entity.Date,
            Name = entity.Name,
            Description = entity.Description
        };
    }
}
