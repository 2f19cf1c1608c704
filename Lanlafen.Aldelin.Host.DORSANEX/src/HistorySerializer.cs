/*
 * Turns history values into JSON and back. SerializeValue takes a field's value and replaces
 * entities with HistoryEntity snapshots (id, type name and fields marked HistoryField) and enums
 * with HistoryEnum (type name plus name text). DeserializeValue uses a HistoryItemValueType tag to
 * pick the CLR type to read. Enum types are resolved by name, but only within a fixed list of
 * assemblies. Serialize is a separate path that wraps any object with its runtime type and writes
 * type names by using the shared settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using Lanlafen.Aldelin.Host.Base;
using MemberInfo = System.Reflection.MemberInfo;
using FieldInfo = Lanlafen.Orm.Model.FieldInfo;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class HistorySerializer
{
    /// <summary>
    /// Value is declared as object in Wrapper, so TypeNameHandling.Auto writes a "$type" entry for
    /// it, and the runtime type can be restored later.
    /// </summary>
    public static string Serialize(object value)
    {
        return JsonConvert.SerializeObject(new Wrapper(value), Formatting.Indented, jsonSerializerSettings);
    }

    public static string SerializeValue(FieldInfo fieldInfo, object value)
    {
        // For an entity set the element type counts, so the HistoryField lookup and the enum check
        // below use ItemType.
        var type = fieldInfo.ValueType;

        if (typeof(EntitySetBase).IsAssignableFrom(type))
        {
            type = fieldInfo.ItemType;
        }

        if (value is Entity entity)
        {
            // The fields of a removed entity are no longer read; only its type name is kept, with
            // Unknown set.
            if (entity.IsRemoved)
            {
                value = new HistoryEntity { Unknown = true, TypeName = entity.GetType().FullName };
            }
            else
            {
                var propertyInfo = entity.GetType().GetProperty("Id");

                // Only entities with a long Id become snapshots; any other entity falls through
                // and is serialized as it is.
                if (propertyInfo != null && propertyInfo.PropertyType == typeof(long))
                {
                    var fields = new List<HistoryEntityField>();

                    foreach (var propertyInfo2 in type.GetProperties())
                    {
                        // Only properties marked HistoryField are copied, and their current values
                        // are stored next to the Id.
                        if (propertyInfo2.GetCustomAttributes<HistoryFieldAttribute>().FirstOrDefault() != null)
                        {
                            fields.Add(new HistoryEntityField
                            {
                                FieldName = propertyInfo2.Name,
                                Value = propertyInfo2.GetValue(value)
                            });
                        }
                    }

                    value = new HistoryEntity
                    {
                        Id = entity.GetProperty<long>("Id"),
                        TypeName = entity.GetType().FullName,
                        Fields = fields.ToArray()
                    };
                }
            }
        }

        // The check uses the declared type, so a nullable enum (Nullable<T> is not an enum type)
        // skips this branch. ToString stores the member name, for example a Status.Active value
        // gives the text "Active".
        if (type.IsEnum)
        {
            value = new HistoryEnum
            {
                TypeName = type.FullName,
                Value = value.ToString()
            };
        }

        // Uses the default settings, so no "$type" entries are written here; the type comes from
        // FieldType at read time.
        return JsonConvert.SerializeObject(value);
    }

    /// <summary>
    /// The tag fixes the CLR type to read. An unknown tag throws ArgumentOutOfRangeException.
    /// </summary>
    public static object DeserializeValue(HistoryItemValueType valueType, string value)
    {
        switch (valueType)
        {
            case HistoryItemValueType.Byte: return JsonConvert.DeserializeObject<byte>(value);
            case HistoryItemValueType.Int16: return JsonConvert.DeserializeObject<short>(value);
            case HistoryItemValueType.Int32: return JsonConvert.DeserializeObject<int>(value);
            case HistoryItemValueType.Int32Nullable: return JsonConvert.DeserializeObject<int?>(value);
            case HistoryItemValueType.Int64: return JsonConvert.DeserializeObject<long>(value);
            case HistoryItemValueType.UInt16: return JsonConvert.DeserializeObject<ushort>(value);
            case HistoryItemValueType.UInt32: return JsonConvert.DeserializeObject<uint>(value);
            case HistoryItemValueType.UInt64: return JsonConvert.DeserializeObject<ulong>(value);
            case HistoryItemValueType.Single: return JsonConvert.DeserializeObject<float>(value);
            case HistoryItemValueType.Double: return JsonConvert.DeserializeObject<double>(value);
            case HistoryItemValueType.Decimal: return JsonConvert.DeserializeObject<decimal>(value);
            case HistoryItemValueType.TimeSpan: return JsonConvert.DeserializeObject<TimeSpan>(value);
            case HistoryItemValueType.DateTime: return JsonConvert.DeserializeObject<DateTime>(value);
            case HistoryItemValueType.DateTimeOffset: return JsonConvert.DeserializeObject<DateTimeOffset>(value);
            case HistoryItemValueType.DateTimeOffsetNullable: return JsonConvert.DeserializeObject<DateTimeOffset?>(value);
            case HistoryItemValueType.Guid: return JsonConvert.DeserializeObject<Guid>(value);
            case HistoryItemValueType.ByteArray: return JsonConvert.DeserializeObject<byte[]>(value);
            case HistoryItemValueType.String: return JsonConvert.DeserializeObject<string>(value);
            case HistoryItemValueType.Boolean: return JsonConvert.DeserializeObject<bool>(value);
            case HistoryItemValueType.Entity: return JsonConvert.DeserializeObject<HistoryEntity>(value);
            case HistoryItemValueType.Enum:
            {
                var val = JsonConvert.DeserializeObject<HistoryEnum>(value);

                try
                {
                    // ResolveAssembly and ResolveType limit the lookup to knownAssemblies.
                    var type = Type.GetType(val.TypeName, ResolveAssembly, ResolveType);

                    // If the enum type cannot be found, or its name cannot be parsed, the result
                    // is the stored name as a plain string, so callers must handle both a string
                    // and an enum value.
                    return type != null ? Enum.Parse(type, val.Value) : val.Value;
                }
                catch
                {
                    return val.Value;
                }
            }
            default: throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// If the name included an assembly that ResolveAssembly matched, only that assembly is
    /// searched; otherwise the known assemblies are tried in order and the first match wins. Null
    /// makes Type.GetType return null.
    /// </summary>
    private static Type ResolveType(Assembly assembly, string typeName, bool throwOnError)
    {
        if (assembly != null)
        {
            return assembly.GetType(typeName, throwOnError);
        }

        foreach (var assembly2 in knownAssemblies)
        {
            var type = assembly2.GetType(typeName, throwOnError);

            if (type != null)
            {
                return type;
            }
        }

        return null;
    }

    /// <summary>
    /// Matches on simple name only, so version and culture in the stored type name are ignored.
    /// Names not in the list give null.
    /// </summary>
    private static Assembly ResolveAssembly(AssemblyName assemblyName)
    {
        return knownAssemblies.SingleOrDefault(x => x.GetName().Name == assemblyName.Name);
    }

    private static JsonSerializerSettings jsonSerializerSettings = new()
    {
        TypeNameHandling = TypeNameHandling.Auto
    };

    /// <summary>
    /// Enum types stored in history can only be restored if they live in one of these assemblies;
    /// adding a new enum elsewhere needs an entry here.
    /// </summary>
    private static readonly Assembly[] knownAssemblies =
    {
        typeof(HistorySerializer).Assembly,
        typeof(DorsanexDriverType).Assembly,
        typeof(IServerEventHandler).Assembly,
        typeof(JobStatus).Assembly
    };

    /// <summary>
    /// Pairs a value with its runtime type; a null value leaves both properties null.
    /// </summary>
    private class Wrapper
    {
        public Type ValueType { get; }

        public object Value { get; }

        public Wrapper(object value)
        {
            if (value is null)
            {
                Value = null;
                ValueType = null;
            }
            else
            {
                Value = value;
                ValueType = value.GetType();
            }
        }
    }
}
