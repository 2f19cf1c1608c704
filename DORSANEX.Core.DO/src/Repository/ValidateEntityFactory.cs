/*
 * Gives entity factories helpers that throw localized repository exceptions typed with TEntity,
 * and that run field assignments either once or across every supported language.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Localization;
using System;
using Lanlafen.Orm;

namespace DORSANEX.Core.DO.Repository
{
    public abstract class ValidateEntityFactory<TEntity, TDto> : EntityFactoryBase<TEntity, TDto>
        where TEntity : Entity, IIdContainer
        where TDto : IIdContainer
    {
        protected void ValidateRequired(Func<bool> throwIfFunc, string fieldTitle)
        {
            this.exceptionBuilder.ValidateRequired<TEntity>(throwIfFunc, fieldTitle);
        }

        /// <summary>
        /// An overload beside the base Validate(TDto) hook; Build and Update call only that hook,
        /// not this helper.
        /// </summary>
        protected void Validate(Func<bool> throwIfFunc, string fieldTitle, string resourceKey)
        {
            this.exceptionBuilder.Validate<TEntity>(throwIfFunc, fieldTitle, resourceKey);
        }

        protected void SetLocalizableFields(Action fieldMapperAction, bool isForAllLocalizations)
        {
            // True hands the action to LocalizationManager.ExecuteForSupportedLanguages; false
            // runs it once directly.
            if (isForAllLocalizations)
            {
                LocalizationManager.ExecuteForSupportedLanguages(fieldMapperAction);
            }
            else
            {
                fieldMapperAction();
            }
        }

        private readonly IRepositoryExceptionBuilder exceptionBuilder;

        protected ValidateEntityFactory(IDatabaseContext databaseContext, IRepositoryExceptionBuilder exceptionBuilder)
            : base(databaseContext)
        {
            this.exceptionBuilder = exceptionBuilder;
        }
    }
}
