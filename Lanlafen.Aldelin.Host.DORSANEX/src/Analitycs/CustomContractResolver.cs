using System;
using System.Reflection;
using Lanlafen.DORSANEX.Host.Contracts;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// The host's JSON contracts: the API writes "$type" for objects (TypeNameHandling.Objects), except
  /// for values and collection items whose type is marked [JsonExcludeTypeInfo].
  /// </summary>
  public class CustomContractResolver : DefaultContractResolver
  {
    private static bool ExcludesTypeInfo(Type type) =>
      type != null && type.GetCustomAttribute<JsonExcludeTypeInfoAttribute>(true) != null;

    protected override JsonContract CreateContract(Type objectType)
    {
      var contract = base.CreateContract(objectType);
      if (contract is JsonArrayContract array && ExcludesTypeInfo(array.CollectionItemType))
        array.ItemTypeNameHandling = TypeNameHandling.None;
      else if (contract is JsonDictionaryContract dictionary && ExcludesTypeInfo(dictionary.DictionaryValueType))
        dictionary.ItemTypeNameHandling = TypeNameHandling.None;
      return contract;
    }

    protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
    {
      var property = base.CreateProperty(member, memberSerialization);
      if (ExcludesTypeInfo(property.PropertyType))
        property.TypeNameHandling = TypeNameHandling.None;
      var itemType = property.PropertyType?.IsArray == true
        ? property.PropertyType.GetElementType()
        : property.PropertyType is { IsGenericType: true } generic && generic.GetGenericArguments().Length == 1
          ? generic.GetGenericArguments()[0]
          : null;
      if (ExcludesTypeInfo(itemType))
        property.ItemTypeNameHandling = TypeNameHandling.None;
      return property;
    }
  }
}
