/*
 * Removes technology versions once the validator passes, wraps the base lookup so a null id simply
 * fails, and finds the technology version in force now for a product version.
 */
using System.Linq;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using DORSANEX.Core.Services;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using AutoMapper;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class TechnologyVersionService : ReadonlyServiceBase<TechnologyVersion, TechnologyVersionModel>, ITechnologyVersionService
    {
        private readonly ITechnologyVersionValidator technologyVersionValidator;
        private readonly IDateTimeOffsetProvider timeProvider;

        public void Remove(long technologyVersionId)
        {
            var technologyVersion = GetEntity(technologyVersionId);
            
            // Validation comes before removal, so a version that fails the job check is not
            // removed.
            technologyVersionValidator.EnsureHasNoJob(technologyVersion);
            
            technologyVersion.Remove();
        }
        
        public bool TryGet(long? id, [NotNullWhen(true)] out TechnologyVersionModel result)
        {
            // A null id yields false and a default result without querying.
            if (id.HasValue)
            {
                return base.TryGet(id.Value, out result);
            }
            result = default;
            return false;
        }


        public TechnologyVersionModel GetActiveTechnology(long productVersionId)
        {
            // The clock is read once. A version matches when it is Valid and now falls in the
            // half-open window from ActiveFrom inclusive to ActiveTo exclusive. FirstOrDefault
            // takes one match with no ordering applied.
            var now = timeProvider.Now;
            var query = Session.Current.Query.All<TechnologyVersion>()
                .Where(tv => tv.Technology.ProductVersion.Id == productVersionId)
                .Where(tv => tv.LifeCycleState == LifeCycleState.Valid)
                .Where(tv => tv.ActiveFrom <= now && tv.ActiveTo > now);
            
            return mapper.Map<TechnologyVersionModel>(query.FirstOrDefault());
        }
        
        #region Constructors

        public TechnologyVersionService(
            ITechnologyVersionValidator technologyVersionValidator, 
            ICommonProfileMapper mapper,
            IDateTimeOffsetProvider timeProvider) : base(mapper)
        {
            this.technologyVersionValidator = technologyVersionValidator;
            this.timeProvider = timeProvider;
        }
        #endregion
    }
}
