namespace Lanlafen.DORSANEX.Common
{
	using System;

	/// <summary>
	/// Сообщает об атрибутах устройства ЧПУ. Значение помеченного свойства публикуется как атрибут устройства.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class DeviceAttributeAttribute: Attribute
	{
		/// <summary>
		/// Название атрибута.
		/// </summary>
		public string Name { get; }
		/// <summary>
		/// The name becomes the description of every published attribute taken from the marked
		/// property, with an index suffix for array elements.
		/// </summary>
		public DeviceAttributeAttribute(string name)
		{
		Name = name;
		}
	}
}
