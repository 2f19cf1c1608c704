/*
 * Newtonsoft converter that reads objects of rootType or its subtypes member by member, skipping
 * any value that fails to convert instead of failing the whole read. Each JSON property name has
 * its first letter upper-cased and is then matched exactly against public properties and public
 * fields. Writing through this converter throws NotSupportedException.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Reflection;
namespace Lanlafen.Aldelin.Host.DORSANEX.Services.ExcelReports;
public class IgnoreDeserializationExceptionConverter : JsonConverter {
  private readonly Type rootType;
  public IgnoreDeserializationExceptionConverter(Type rootType) {
    this.rootType = rootType;
  }
  public override bool CanConvert(Type objectType) {
    return rootType.IsAssignableFrom(objectType);
  }
  public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
    if (reader.TokenType == JsonToken.Null) {
      return null;
    }
    var jsonObject = JObject.Load(reader);
    // Needs a public parameterless constructor; members absent from the JSON or failing to convert
    // keep their defaults.
    var result = Activator.CreateInstance(objectType);
    foreach (var property in jsonObject.Properties()) {
      // Example: "startDate" becomes "StartDate", while "start_date" becomes "Start_date", matches
      // nothing and is ignored.
      var propertyName = property.Name[0].ToString().ToUpper() + property.Name[1..];
      // Several properties can share a name when a derived type hides a base one, so each of them
      // is tried.
      var properties = objectType.GetProperties().Where(p => p.Name == propertyName);
      var field = objectType.GetField(propertyName);
      foreach (var prop in properties) {
        try {
          SetProperty(serializer, result, property, prop);
        }
        catch (Exception) {
        }
      }
      try {
        if (field != null) {
          var value = property.Value.ToObject(field.FieldType, serializer);
          field.SetValue(result, value);
        }
      }
      catch (Exception) {
      }
    }
    return result;
  }
  static void SetProperty(JsonSerializer serializer, object instance, JProperty property, PropertyInfo propertyInfo) {
    if (propertyInfo.CanWrite) {
      var value = property.Value.ToObject(propertyInfo.PropertyType, serializer);
      propertyInfo.SetValue(instance, value);
    }
  }
  public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
    throw new NotSupportedException();
  }
}
