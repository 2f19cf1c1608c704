using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace DORSANEX.Core.DO;

/// <summary>
/// Reads a "$type" only when it names a type that the API's own messages carry: a type of this program
/// (an assembly named Lanlafen.* or DORSANEX.*), an enum, a System value type, string or object, or a
/// generic collection or array of these; any other type in a request is refused. Names are written as
/// by DefaultSerializationBinder.
/// </summary>
public class ProgramTypesSerializationBinder : DefaultSerializationBinder
{
    public override Type BindToType(string assemblyName, string typeName)
    {
        var type = base.BindToType(assemblyName, typeName);
        return IsProgramType(type) ? type : throw new JsonSerializationException($"Type '{typeName}' is not read from a request.");
    }

    private static bool IsProgramType(Type type) =>
        type.HasElementType ? IsProgramType(type.GetElementType())
        : type.IsConstructedGenericType ? IsProgramType(type.GetGenericTypeDefinition()) && type.GetGenericArguments().All(IsProgramType)
        : type.IsEnum || type == typeof(string) || type == typeof(object) || type.IsValueType && type.Namespace == "System"
          || type.Namespace is "System.Collections.Generic" or "System.Collections.ObjectModel"
          || type.Assembly.GetName().Name is { } name && (name.StartsWith("Lanlafen.") || name.StartsWith("DORSANEX."));
}
