/*
 * Adds to the extra-fields mapper a helper that subclass mapping code can use to set localizable
 * fields, either once or once per supported language. The delegate takes no arguments, so it must
 * capture the entity and DTO itself.
 */
using System;
using AutoMapper;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;
using IExtraFieldsService = Lanlafen.Aldelin.Host.DORSANEX.IExtraFieldsService;

namespace DORSANEX.Core.Mapping
{
    public abstract class LocalizableEntityAutoMapperWithExtraFields<TDto, TEntity>
        : EntityAutoMapperWithExtraFields<TDto, TEntity>
        where TDto : DORSANEX.Core.Contracts.IIdContainer, Lanlafen.Aldelin.Host.DORSANEX.IExtraFieldsModel
        where TEntity : Lanlafen.Aldelin.Host.DORSANEX.DORSANEXDomainObject
    {
        protected void SetLocalizableFields(Action fieldMapper, bool isForAllLocalizations)
        {
            // When true, the delegate goes to LocalizationManager.ExecuteForSupportedLanguages;
            // otherwise it runs once, directly.
            if (isForAllLocalizations)
                LocalizationManager.ExecuteForSupportedLanguages(fieldMapper);
            else
                fieldMapper();
        }

        protected LocalizableEntityAutoMapperWithExtraFields(IMapper mapper, IExtraFieldsService extraFieldsService)
            : base(mapper, extraFieldsService)
        {
        }
    }
}
