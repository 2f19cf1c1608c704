/*
 * ToolLocation subtype naming a magazine place by equipment id, magazine number and place number.
 * Its rows share the base's single table.
 */
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace DORSANEX.ToolManagement.Domain
{
    [EntityType]
    public class MagazineToolLocation : ToolLocation
    {
        #region stored properties
       [Field]
        public long EquipmentId { get; set; }

        [Field]
        public int MagazineNumber { get; set; }

        [Field]
        public int MagazinePlaceNumber { get; set; }
        #endregion

        #region .ctor's

        public MagazineToolLocation(Session session) : base(session) { }
        #endregion
    } 
}
