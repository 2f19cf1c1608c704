/*
 * Declares errors for a missing schedule and for a missing schedule of one equipment. Their
 * messages come from the resource manager by key. Every equipment constructor uses the same key
 * and passes it a name.
 */
using System.Text;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Exceptions;
using Lanlafen.Core;
using Lanlafen.Orm;
using Lanlafen.Orm.Linq;
using ResourceManager = Lanlafen.Aldelin.Host.Base.ResourceManager;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ScheduleNotFoundException : BusinessException
    {
        public ScheduleNotFoundException() : base(ResourceManager.GetString("ScheduleNotFoundException"))
        {
        }
    }

    public class ScheduleForEquipmentNotFoundException : BusinessException
    {
        /// <summary>
        /// Reads equipment.Name, so a null equipment throws NullReferenceException before the
        /// exception is built.
        /// </summary>
        public ScheduleForEquipmentNotFoundException(Equipment equipment) : 
            base(ResourceManager.GetString("ScheduleForWorkCenterNotFoundException", equipment.Name))
        {
        }

        public ScheduleForEquipmentNotFoundException(string equipmentName) :
            base(ResourceManager.GetString("ScheduleForWorkCenterNotFoundException", equipmentName))
        {
        }

        public ScheduleForEquipmentNotFoundException() : 
            base(ResourceManager.GetString("ScheduleForWorkCenterNotFoundException", string.Empty))
        {
        }
    }
}
