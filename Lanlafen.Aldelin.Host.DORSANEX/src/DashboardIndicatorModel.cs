/*
 * Flattens an indicator for dashboard display, copying its id and name and looking up resource
 * text for its device name and device class; the second constructor chains to the first, then adds
 * a module name.
 */
using DORSANEX.Core.DO;
using System.Text;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DashboardIndicatorModel
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string ModuleName { get; set; }
        public string Device { get; set; }
        public string DeviceClass { get; set; }

        public DashboardIndicatorModel(Indicator indicator)
        {
            Id = indicator.Id;
            Name = indicator.Name;
            Device = Lanlafen.Aldelin.Host.Base.ResourceManager.GetString(indicator.Device.Name);
            DeviceClass = Lanlafen.Aldelin.Host.Base.ResourceManager.GetString(indicator.Device.Class.ToString());
        }

        public DashboardIndicatorModel(Indicator indicator, string moduleName) : this(indicator)
        {
            // With the one-argument constructor, ModuleName stays null.
            ModuleName = moduleName;
        }
    }
}
