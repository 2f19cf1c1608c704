using System;
using System.Collections.Generic;
using System.Reflection;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Provides functionality to map event data objects into instances of the <see cref="SignalFireEventModel"/> type.
/// </summary>
public class SignalFireEventModelMapper : ISignalFireEventModelMapper
{
	/// <inheritdoc/>
	public SignalFireEventModel Map(object eventData)
	{
		// Keys are matched case-insensitively, so a lookup of "timestamp" finds a property named
		// "Timestamp".
		var propertyValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		var type = eventData.GetType();
		var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);

		foreach (var propertyInfo in properties)
		{
			propertyValues[propertyInfo.Name] = RenderPropertyValue(propertyInfo, eventData);
		}

		return new SignalFireEventModel(type, propertyValues);
	}

	private static string RenderPropertyValue(PropertyInfo propertyInfo, object eventData)
	{
		var value = propertyInfo.GetValue(eventData);
		if (value == null)
		{
			return string.Empty;
		}

		if (value is DateTimeOffset timestamp)
		{
			// Dates are shown in server local time, using the current culture's default format.
			return timestamp.ToLocalTime().ToString();
		}

		if (value is DateTime dateTime)
		{
			return dateTime.ToLocalTime().ToString();
		}

		if (propertyInfo.PropertyType.IsEnum)
		{
			// An undefined machine mode is shown with the "idle" resource text instead of its own
			// localization.
			if (value is MachineMode machineMode && machineMode == MachineMode.Undefined)
			{
				return ResourceManager.GetString("idle");
			}

			return ((Enum)value).GetLocalization();
		}

		// Any remaining value, including a null result from ToString, ends up as text, never null.
		return value.ToString() ?? string.Empty;
	}
}
