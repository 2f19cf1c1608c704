/*
 * Event log filter over extended machine state types; the list starts empty rather than null.
 */
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class UtilizationStateTypeFilter  : EventLogBaseFilter
    {
        /// <summary>
        /// Список состояний для фильтрации
        /// </summary>
        public List<ExtendedMachineStateType> UtilizationStateTypes { get; set; } = [];
    }
}
