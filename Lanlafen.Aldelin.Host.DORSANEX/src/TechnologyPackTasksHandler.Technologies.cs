/*
 * Resolves technology keys read from XML import data to stored Technology entities through the
 * given ORM session. Keys are matched only against technologies that have at least one version,
 * and any key without a match stops the lookup with an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using DORSANEX.Core.DO;
using DORSANEX.Core.ImportExport;

using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Tasks handler for XML import of technology packs.
    /// </summary>
    public partial class TechnologyPackTasksHandler : XmlTaskHandlerBase
    {
        /// <summary>
        /// Maps each XML technology key (name, external identifier) to its stored technology. Only
        /// technologies with a version are considered.
        /// </summary>
        private async Task<Dictionary<(string TechnologyName, string TechnologyExternalIdentifier), Technology>> GetTechnologies(
            Session session,
            Dictionary<(string, string), XmlTechnology> xmlTechnologies)
        {
            // An empty input returns an empty map without querying the session.
            if (xmlTechnologies.Count == 0)
                return new Dictionary<(string TechnologyName, string TechnologyExternalIdentifier), Technology>();

            // The query is deferred: each later Any, First or FirstOrDefault runs its own query,
            // so a technology without versions never matches.
            var technologies = session.Query.All<Technology>()
                .Where(s => s.Versions.Any())
                .Select(s => new
                {
                    s.Id,
                    s.Name,
                    s.ExternalIdentifier,
                    Technology = s
                });

            var updateTechnologyKeys = xmlTechnologies.Keys
                .Where(technologyKey => string.IsNullOrEmpty(technologyKey.Item2)
                    ? technologies.Any(key => key.Name == technologyKey.Item1)
                    : technologies.Any(key => key.ExternalIdentifier == technologyKey.Item2))
                .ToHashSet();

            var updateTechnologyIds = updateTechnologyKeys
                .Select(technologyKey => string.IsNullOrEmpty(technologyKey.Item2)
                    ? technologies.First(item => item.Name == technologyKey.Item1).Id
                    : technologies.First(item => item.ExternalIdentifier == technologyKey.Item2).Id)
                .ToArray();

            return xmlTechnologies.Keys.ToDictionary(technologyKey => technologyKey, technologyKey =>
            {
                // A non-empty external identifier decides the match on its own; otherwise the name
                // is used. For example, ("Mill", "X1") matches ExternalIdentifier "X1" whatever
                // its name, while ("Mill", "") matches Name "Mill". If several rows match, the
                // first one the query returns wins.
                var technology = technologies.FirstOrDefault(item => !string.IsNullOrEmpty(technologyKey.Item2)
                    ? item.ExternalIdentifier == technologyKey.Item2
                    : item.Name == technologyKey.Item1)?.Technology;
                // A single unmatched key throws, so no partial map is returned.
                if (technology == null)
                    throw new InvalidOperationException($"Technology with identifier '{technologyKey.Item2}' and name '{technologyKey.Item1}' not found.");
                return technology;
            });
        }
    }
}
