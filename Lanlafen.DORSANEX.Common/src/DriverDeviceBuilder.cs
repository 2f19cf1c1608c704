/*
 * Turns a device configuration tree into a matching tree of DriverDevice objects. Build starts
 * from the configuration given to the constructor, and InternalBuild recurses through
 * ChildrenConfiguration. Each node takes its name and number from the configuration, its class
 * from the visitor, and a flat attribute list read by reflection from properties marked with
 * DeviceAttributeAttribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common
{
    public class DriverDeviceBuilder
    {
        private readonly DeviceConfigurationClassVisitor classVisitor = new DeviceConfigurationClassVisitor();
        private readonly IDeviceConfigurationBase deviceConfiguration;

        public DriverDeviceBuilder(IDeviceConfigurationBase deviceConfiguration)
        {
            this.deviceConfiguration = deviceConfiguration;
        }

        public DriverDevice Build()
        {
            return InternalBuild(deviceConfiguration);
        }

        private DriverDevice InternalBuild(IDeviceConfigurationBase configuration)
        {
            DriverDevice device = new DriverDevice
                                  {
                                      Name = configuration.Name,
                                      Attributes = GetAttributes(configuration).ToArray(),
                                      Identifier = configuration.Number
                                  };
            // Class must be set before the name fallback below, which uses it.
            device.Class = classVisitor.GetClass(configuration);
            // A null child list leaves Children unset; an empty one yields an empty array.
            if (configuration.ChildrenConfiguration != null)
                device.Children = configuration.ChildrenConfiguration.Select(InternalBuild).ToArray();
            // Blank or whitespace names fall back to class and number, e.g. class Axis with number
            // 3 gives "Axis 3".
            if (string.IsNullOrWhiteSpace(device.Name))
                device.Name = $"{device.Class} {device.Identifier}";
            return device;
        }

        private static IEnumerable<DeviceAttribute> GetAttributes(IDeviceConfigurationBase deviceConfiguration)
        {
            // Only public instance properties are read; each marked property may contribute zero,
            // one or several attributes.
            return deviceConfiguration.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                                      .Where(prop => Attribute.IsDefined(prop, typeof(DeviceAttributeAttribute)))
                                      .SelectMany(prop => GetAttributes(prop, deviceConfiguration));
        }

        private static IEnumerable<DeviceAttribute> GetAttributes(PropertyInfo prop,
                                                                  IDeviceConfigurationBase deviceConfiguration)
        {
            var attribute = prop.GetCustomAttribute<DeviceAttributeAttribute>(true);
            string description = attribute.Name;
            // A DeviceAttribute[] property is passed through unchanged, and a null value
            // contributes nothing, so a configuration can publish ready-made attributes.
            if (prop.PropertyType == typeof(DeviceAttribute[]))
            {
                foreach (var deviceAttribute in (DeviceAttribute[])prop.GetValue(deviceConfiguration) ??
                                                Array.Empty<DeviceAttribute>())
                    yield return deviceAttribute;
            }
            else if (prop.PropertyType.IsArray)
            {
                // Other arrays expand into one attribute per element, indexed in both name and
                // description: a property Offsets described as "Offset" that holds two values
                // yields Offsets[0]/Offset[0] and Offsets[1]/Offset[1]; a null array yields
                // nothing.
                var array = (Array)prop.GetValue(deviceConfiguration);
                if (array != null)
                    for (var i = 0; i < array.Length; i++)
                        yield return new DeviceAttribute
                                     {
                                         Name = $"{prop.Name}[{i}]",
                                         Description = $"{description}[{i}]",
                                         Value = array.GetValue(i)
                                     };
            }
            else
            {
                // Any non-array value, including a string or null, becomes a single attribute
                // named after the property.
                yield return new DeviceAttribute
                             {
                                 Name = prop.Name,
                                 Description = description,
                                 Value = prop.GetValue(deviceConfiguration)
                             };
            }
        }
    }
}
