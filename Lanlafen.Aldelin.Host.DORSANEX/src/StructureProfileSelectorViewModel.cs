using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Viewmodel for StructureProfileController.GetValuesForSelector.
    /// Contains selector data for one template
    /// </summary>
    public class StructureProfileSelectorViewModel: IIdContainer
    {
        /// <summary>
        /// Template Id
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Template Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Whether this profile is system
        /// </summary>
        public bool IsSystem { get; set; }

        /// <summary>
        /// Departments available for selection in template
        /// </summary>
        public IEnumerable<DepartmentWithPath> Departments { get; set; }

        /// <summary>
        /// Workcenters available for selection in template
        /// </summary>
        public IEnumerable<EquipmentWithPath> WorkCenters { get; set; }
    }
}
