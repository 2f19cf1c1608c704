/*
 * Base factory for reference-book entities. After the inherited build or update, it writes the
 * DTO's extra-field values onto the entity. It also gives subclasses helpers that pass field
 * validation to the exception builder and that can run a field-mapping action for every supported
 * language.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Exceptions;
using DORSANEX.Core.Localization;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public abstract class ReferenceBookEntityFactory<TEntity, TDto> : EntityFactoryBase<TEntity, TDto>
    where TEntity : Entity, IIdContainer
    where TDto : IIdContainer, IExtraFieldsModel
{
    
    private readonly IExtraFieldsService extraFieldsService;
    private readonly IRepositoryExceptionBuilder exceptionBuilder;

    public override TEntity Build(TDto dto)
    {
        // Extra fields are written after the base build, so the entity already exists to receive
        // them.
        var result = base.Build(dto);

        UpdateExtraFields(result, dto);

        return result;
    }

    public override void Update(TEntity entity, TDto dto)
    {
        base.Update(entity, dto);

        UpdateExtraFields(entity, dto);
    }

    private void UpdateExtraFields(TEntity entity, TDto model)
    {
        // Values are passed as strings through ToString, so 5 becomes "5", while null values stay
        // null.
        extraFieldsService.FillExtraFields<TEntity>(entity, model.ExtraFields.ToDictionary(x => x.Key, x => x.Value?.ToString()));
    }
    
    protected void ValidateRequired(Func<bool> throwIfFunc, string fieldTitle)
    {
        exceptionBuilder.ValidateRequired<TEntity>(throwIfFunc, fieldTitle);
    }
    
    protected void Validate(Func<bool> throwIfFunc, string fieldTitle, string resourceKey)
    {
        exceptionBuilder.Validate<TEntity>(throwIfFunc, fieldTitle, resourceKey);
    }
    
    protected void SetLocalizableFields(Action fieldMapperAction, bool isForAllLocalizations)
    {
        // When true, the action is handed to LocalizationManager.ExecuteForSupportedLanguages
        // instead of being run once directly.
        if (isForAllLocalizations)
        {
            LocalizationManager.ExecuteForSupportedLanguages(fieldMapperAction);
        }
        else
        {
            fieldMapperAction();
        }
    }

    protected ReferenceBookEntityFactory(IDatabaseContext databaseContext, IExtraFieldsService extraFieldsService, IRepositoryExceptionBuilder exceptionBuilder) : base(databaseContext)
    {
        this.extraFieldsService = extraFieldsService;
        this.exceptionBuilder = exceptionBuilder;
    }
}
