/*
 * Builds and updates ControlProgramParametersSet entities from a ParameterSetBaseModel.
 * ConstructEntity returns an empty set, and InternalUpdate copies name, category and description
 * the same way whether creating or editing. The copy runs inside ExecuteForSupportedLanguages, so
 * the localized fields all receive the same text.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ParameterSetFactory : EntityFactoryBase<ControlProgramParametersSet, ParameterSetBaseModel>
{
    protected override ControlProgramParametersSet ConstructEntity(ParameterSetBaseModel dto)
    {
        return new ControlProgramParametersSet();
    }

    protected override void InternalUpdate(ControlProgramParametersSet entity, ParameterSetBaseModel dto, bool isCreation)
    {
        LocalizationManager.ExecuteForSupportedLanguages(() => {
            entity.Name = dto.Name;
            entity.Category = dto.Category;
            entity.Description = dto.Description;
        });
    }

    public ParameterSetFactory(IDatabaseContext databaseContext) : base(databaseContext)
    {
    }
}
