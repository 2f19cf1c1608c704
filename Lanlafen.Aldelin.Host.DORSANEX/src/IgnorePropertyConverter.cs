/*
 * Deserializes objects assignable to T after removing the named JSON properties, so those
 * properties are never populated. Writing is not supported and always throws.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IgnorePropertyConverter<T> : JsonConverter where T : new()
{
	private readonly string[] ignoredProperties;

	public IgnorePropertyConverter(params string[] ignoredProperties)
	{
		this.ignoredProperties = ignoredProperties;
	}

	public override bool CanConvert(Type objectType)
	{
		return typeof(T).IsAssignableFrom(objectType);
	}

	public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
	{
		if (reader.TokenType == JsonToken.Null)
		{
			return null;
		}
		var jObject = JObject.Load(reader);
		// The instance is created from the requested objectType, which may be a subtype of T,
		// through its parameterless constructor.
		var targetObj = Activator.CreateInstance(objectType);
		if (targetObj != null)
		{
			foreach (var ignoreName in ignoredProperties)
			{
				// Names must match the JSON exactly; a name the object lacks is skipped.
				jObject.Remove(ignoreName);
			}
			serializer.Populate(jObject.CreateReader(), targetObj);
		}
		return targetObj;
	}

	public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
	{
		throw new NotSupportedException();
	}
}
