using System.Collections.Generic;
using System.Linq;
using Lanlafen.Core;

namespace DORSANEX.ToolManagement.Core.Services
{
    public partial class ToolIdGeneratorFullService
    {
        /// <summary>
        /// Same as RemoveRuleParameters, but for the items of a composite parameter: stored items of
        /// the parameter that are absent from exceptIds are deleted.
        /// </summary>
        private void RemoveCompositeRuleParameterItems(long parameterId, IEnumerable<long> exceptIds)
        {
            toolIdGeneratorCompositeParameterItemRepository.Get()
                 .Where(i => i.OwnerId == parameterId)
                 .Select(i => i.Id)
                 .ToArray()
                 .Where(id => !exceptIds.Contains(id))
                 .ForEach(toolIdGeneratorCompositeParameterItemRepository.Delete);
        }
    }
}
