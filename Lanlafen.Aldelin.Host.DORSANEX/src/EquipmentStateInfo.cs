/*
 * A tree node with a string id and text, whose Items list holds child nodes of the same type.
 */
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class EquipmentStateInfo
    {
        public EquipmentStateInfo()
        {
            Items = new List<EquipmentStateInfo>();
        }

        public string Id { get; set; }
        public string Text { get; set; }
        public IList<EquipmentStateInfo> Items { get; private set; }
    }
}
