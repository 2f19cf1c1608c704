using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Фильтр для StateTypeEvents с учетом департаментов
    /// </summary>
    public class StateTypeEventDepartmentFilter : StateTypeEventFilter, IDepartmentEventFilter
    {
        /// <summary>
        /// Список департаментов
        /// </summary>
        public List<long> Departments { get; set; } = [];
    }
}
