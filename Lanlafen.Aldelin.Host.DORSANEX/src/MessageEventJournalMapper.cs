using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <inheritdoc />
/// <remarks>
///     Each message event is mapped to the <see cref="IMessageEventJournalModel" />.
/// </remarks>
public class MessageEventJournalMapper<TDto> : MapperBase<MessageEvent, TDto>
    where TDto : class, IMessageEventJournalModel, new()
{
    /// <inheritdoc />
    protected override Expression<Func<MessageEvent, TDto>> MapExpression =>
        entity => new TDto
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
