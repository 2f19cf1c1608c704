/*
 * Maps a device configuration object to its DriverDeviceClass. GetClass casts to dynamic, so the
 * Visit overload is chosen at run time from the object's actual type rather than from the static
 * type T. The most specific matching interface wins, and an object matching none of the specific
 * interfaces falls back to the IDeviceConfigurationBase overload and gets None.
 */
using Lanlafen.DORSANEX.Common.CncConfiguration;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common
{
	public class DeviceConfigurationClassVisitor
	{
		private DriverDeviceClass Visit(IAmplifierConfigurationBase a)
		{
			return DriverDeviceClass.Amplifier;
		}

		private DriverDeviceClass Visit(IAxisConfigurationBase a)
		{
			return DriverDeviceClass.Axis;
		}

		private DriverDeviceClass Visit(ICNCConfigurationBase a)
		{
			return DriverDeviceClass.CNC;
		}

		private DriverDeviceClass Visit(IChannelConfigurationBase a)
		{
			return DriverDeviceClass.Chanel;
		}

		private DriverDeviceClass Visit(IGeneralConfigurationBase a)
		{
			// General configuration is reported as None, the same result as the fallback overload.
			return DriverDeviceClass.None;
		}

		private DriverDeviceClass Visit(IPLCConfigurationBase a)
		{
			return DriverDeviceClass.PLC;
		}

		private DriverDeviceClass Visit(IPMCConfigurationBase a)
		{
			return DriverDeviceClass.PMC;
		}

		private DriverDeviceClass Visit(IServoConfigurationBase a)
		{
			return DriverDeviceClass.Servo;
		}

		private DriverDeviceClass Visit(ISpindleConfigurationBase a)
		{
			return DriverDeviceClass.Spindle;
		}

		private DriverDeviceClass Visit(IControlledParameterConfigurationBase a)
		{
			return DriverDeviceClass.ControlledParameter;
		}

		private DriverDeviceClass Visit(IVibrationSensorBase a) => DriverDeviceClass.VibrationSensor;

		private DriverDeviceClass Visit(IVibrationControllerBase a) => DriverDeviceClass.VibrationController;

		private DriverDeviceClass Visit(IRenishawDataBase a) => DriverDeviceClass.RenishawData;
		private DriverDeviceClass Visit(IMagazineConfiguration a) => DriverDeviceClass.Magazine;

		private DriverDeviceClass Visit(IMagazinePlaceConfiguration a) => DriverDeviceClass.MagazinePlace;

		private DriverDeviceClass Visit(IDeviceConfigurationBase a) => DriverDeviceClass.None;

		/// <summary>
		/// If the runtime type implements two of the specific interfaces and neither is more
		/// specific, the runtime binder cannot pick an overload and throws instead of returning.
		/// </summary>
		public DriverDeviceClass GetClass<T>(T configurationBase) where T : IDeviceConfigurationBase=>
			Visit((dynamic)configurationBase);
	}
}
