using System;
using System.Linq.Expressions;

using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Maps message templates to view models with custom fields.
  /// </summary>
  public class MessageTemplateMapper<TDto> : MapperWithExtraFields<MessageTemplate, TDto>
    where TDto : class, IMessageTemplateModel, IExtraFieldsModel, new()
  {
    protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.MessageTemplate;

    protected override Expression<Func<MessageTemplate, TDto>> MapExpression =>
      entity => new TDto()
      {
        Id = entity.Id,
        Name = entity.Name,
        Description = entity.Description,
        Subject = entity.Subject,
        Body = entity.Body,
        PreferredTransport = entity.PreferredTransport
      };

    public MessageTemplateMapper(IExtraFieldsService extraFieldsService)
      : base(extraFieldsService)
    {
    }
  }
}
