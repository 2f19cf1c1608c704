using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Creates and updates message templates; the texts are localizable, the preferred transport is not.
  /// </summary>
  public class MessageTemplateFactory<TDto> : ReferenceBookEntityFactory<MessageTemplate, TDto>
    where TDto : IIdContainer, IMessageTemplateInputModel, IExtraFieldsModel
  {
    protected override MessageTemplate ConstructEntity(TDto dto) => new();

    protected override void Validate(TDto dto)
    {
      ValidateRequired(() => string.IsNullOrEmpty(dto.Name), "Name");
    }

    protected override void InternalUpdate(MessageTemplate entity, TDto dto, bool isCreation)
    {
      SetLocalizableFields(() =>
      {
        entity.Name = dto.Name;
        entity.Description = dto.Description;
        entity.Subject = dto.Subject;
        entity.Body = dto.Body;
      }, isCreation);
      entity.PreferredTransport = dto.PreferredTransport;
    }

    public MessageTemplateFactory(IDatabaseContext databaseContext, IExtraFieldsService extraFieldsService, IRepositoryExceptionBuilder exceptionBuilder)
      : base(databaseContext, extraFieldsService, exceptionBuilder)
    {
    }
  }
}
