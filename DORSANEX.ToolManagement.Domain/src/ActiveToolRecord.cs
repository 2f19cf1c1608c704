/*
 * Journal entity storing a tool assignment on an equipment channel: equipment id, channel number,
 * tool number, the tool's string id and a reference to the tool entity. Its declared index covers
 * EquipmentId, ChannelNumber and EndDate.
 */
using DORSANEX.Core.Contracts;
using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace DORSANEX.ToolManagement.Domain
{
    [HierarchyRoot]
    [Index("EquipmentId", "ChannelNumber", "EndDate")]
    [EntityType]
    public class ActiveToolRecord : JournalBase
    {
        #region stored properties

        [Field]
        public long EquipmentId { get; set; }

        [Field]
        public int ChannelNumber { get; set; }

        [Field]
        public int ToolNumber { get; set; }

        /// <summary>
        /// Nothing in this class keeps ToolId in step with ToolInstance.
        /// </summary>
        [Field]
        public string ToolId { get; set; }

        [Field]
        public Tool ToolInstance { get; set; }

        #endregion


        #region .ctor's

        public ActiveToolRecord(Session session) : base(session) { }

        #endregion

    }
}
