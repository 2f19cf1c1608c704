/*
 * ToolLocation subtype naming a storage position by zone, location and unit ids. Each id is
 * nullable, so any of them may stay unset.
 */
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace DORSANEX.ToolManagement.Domain
{
    [EntityType]
    public class StorageToolLocation : ToolLocation
    {
        #region stored properties

        [Field]
        public long? StorageZoneId { get; set; }

        [Field]
        public long? StorageLocationId { get; set; }

        [Field]
        public long? StorageUnitId { get; set; }

        #endregion

        #region .ctor's

        public StorageToolLocation(Session session) : base(session) { }
        #endregion
    } 
}
