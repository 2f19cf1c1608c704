/*
 * Binds a request body that pairs equipment ids with grid request options.
 */
using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class EquipmentIdsAndGridOptions
    {
        public long[] EquipmentIds { get; set; }
        public GridRequestOptions GridOptions { get; set; }
    }
}
