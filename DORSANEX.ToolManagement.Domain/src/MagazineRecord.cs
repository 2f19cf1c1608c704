/*
 * Journal entity storing which tool occupies a magazine place: the owning EquipmentToolData,
 * magazine and place numbers, tool number, string tool id, tool entity and tool type.
 */
using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace DORSANEX.ToolManagement.Domain
{
    [HierarchyRoot, EntityType]
    [Index("EquipmentToolData", "MagazineNumber", "PlaceNumber", "EndDate")]
    public class MagazineRecord : JournalBase
    {
        #region stored properties

        /// <summary>
        /// Nullable = false means a record can't be stored without its EquipmentToolData.
        /// OnTargetRemove = Cascade means removing that EquipmentToolData removes this record too.
        /// </summary>
        [Field(Nullable = false), Association(OnTargetRemove = OnRemoveAction.Cascade)]
        public EquipmentToolData EquipmentToolData { get; set; }

        [Field]
        public int MagazineNumber { get; set; }

        [Field]
        public int PlaceNumber { get; set; }

        [Field]
        public int ToolNumber { get; set; }

        [Field]
        public string ToolId { get; set; }

        [Field]
        public Tool ToolInstance { get; set; }

        [Field]
        public ToolType ToolType { get; set; }

        #endregion

        #region .ctor's
        public MagazineRecord(Session session) : base(session) { }
        #endregion
    }
}
