/*
 * Maps a MessageEvent entity onto a journal DTO type by giving the generic mapper base a
 * property-by-property projection expression.
 */
using System;
using DORSANEX.Core.DO.Repository;
using System.Linq.Expressions;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals
{
    /// <summary>
    /// new() lets the projection construct TDto, and IMessageEventJournalModel supplies every
    /// property it assigns.
    /// </summary>
    public class MessageEventJournalMapper<TDto> : MapperBase<MessageEvent, TDto>
        where TDto : class, IMessageEventJournalModel, new()
    {
        /// <summary>
        /// Declared as an expression tree rather than a delegate, so the projection can be
        /// inspected or compiled.
        /// </summary>
        protected override Expression<Func<MessageEvent, TDto>> MapExpression => entity => new TDto
        {
            Id = entity.Id,
            Type = entity.Type,
            MessageType = entity.MessageType,
            Code = entity.Code,
            Text = entity.Text,
            Category = entity.Category,
            Class = entity.Class,
            Number = entity.Number,
            DriverIdentifier = entity.DriverIdentifier,
            DriverStateIdentifier = entity.DriverStateIdentifier,
            TimeStamp = entity.TimeStamp,
            EndTimeStamp = entity.EndTimeStamp
        };
    }
}
