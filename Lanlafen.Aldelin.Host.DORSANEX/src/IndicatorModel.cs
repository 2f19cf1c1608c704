/*
 * IndicatorGridModel is a flat grid row naming an indicator with its module, device and device
 * class. IndicatorItem extends IdNameModel with a threshold flag and an owner id. Its full
 * constructor hands id and name to the base constructor.
 */
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{

    public class IndicatorGridModel
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public string ModuleName { get; set; }

        public string DeviceName { get; set; }

        public DriverDeviceClass DeviceClass { get; set; }

    }

    public class IndicatorItem : IdNameModel
    {
        public bool Threshold { get; set; }

        public long OwnerId { get; set; }

        /// <summary>
        /// Leaves Threshold false and OwnerId 0, so initializers can fill them in afterwards.
        /// </summary>
        public IndicatorItem()
        {

        }

        public IndicatorItem(long id, string name, bool threshold, long ownerId)
            : base(id, name)
        {
            Threshold = threshold;
            OwnerId = ownerId;
        }
    }
}
