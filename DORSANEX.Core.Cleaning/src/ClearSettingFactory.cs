/*
 * Creates and updates ClearSetting entities from input models. Validate rejects Days outside 1 to
 * 737400 inclusive and a MaxRecordCount below 1. A null count passes, because a comparison with
 * null is false. Updates copy only Days, MaxRecordCount and Enabled, so EntityName is not set by
 * this factory.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Localization;

namespace DORSANEX.Core.Cleaning;

public class ClearSettingFactory(IDatabaseContext databaseContext, ILocalizationService<LocalizationResources> localizationService) : EntityFactoryBase<ClearSetting, ClearSettingInputModel>(databaseContext)
{
    protected override ClearSetting ConstructEntity(ClearSettingInputModel dto)
    {
        return new ClearSetting(Session);
    }

    protected override void Validate(ClearSettingInputModel dto)
    {
        if (dto.Days is < 1 or > 737400)
        {
            throw new RepositoryException(localizationService.Translate("invalidDaysCount"));
        }

        if (dto.MaxRecordCount < 1)
        {
            throw new RepositoryException(localizationService.Translate("invalidRecordsCount"));
        }
    }

    protected override void InternalUpdate(ClearSetting entity, ClearSettingInputModel dto, bool isCreation)
    {
        entity.Days = dto.Days;
        entity.MaxRecordCount = dto.MaxRecordCount;
        entity.Enabled = dto.Enabled;
    }
}
