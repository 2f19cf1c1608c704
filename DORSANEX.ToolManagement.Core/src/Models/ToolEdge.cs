/*
 * Generates public classes at runtime, one per distinct set of property names and types, and fills
 * instances of them from name/value dictionaries. GetConverter sorts the properties and derives a
 * type name from two hash codes. It uses that name as a cache key, so each set is emitted only
 * once per process, and returns a D2OConverter bound to the type. Convert then creates an instance
 * and sets every property whose name is among the converter's names. Only the generated types are
 * cached; each GetConverter call builds a new converter.
 */
using System.Reflection;
using System.Reflection.Emit;

namespace DORSANEX.ToolManagement.Core.Models;

public class D2OConverter
{
    /// <summary>
    /// Maps each property name given to the constructor to that property on ObjType. For the plain
    /// object type used with an empty property set, the map is empty.
    /// </summary>
    private readonly Dictionary<string, PropertyInfo> propInfosDict;

    public Type ObjType { get; }
    public object Convert(Dictionary<string, object?> recordDict) {
        var obj = Activator.CreateInstance(ObjType)!;
        foreach (var kvp in recordDict) {
            // Dictionary keys that have no matching property are skipped silently. A value whose
            // type does not fit the property makes SetValue throw.
            if (propInfosDict.TryGetValue(kvp.Key, out var propInfo)) propInfo.SetValue(obj, kvp.Value);
            }
        return obj;
        }

    public D2OConverter(string[] propNames, Type objType) {
        ObjType = objType;
        // The names come from dictionary keys, so they are distinct and ToDictionary cannot hit a
        // duplicate.
        propInfosDict = propNames.ToDictionary(propName => propName, objType.GetProperty)!;
        }
}

public static class D2OConverterFactory
{
    /// <summary>
    /// Lazy wraps each build, so concurrent callers asking for the same key share one BuildType run
    /// instead of emitting the type twice.
    /// </summary>
    private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, Lazy<Type>> TypesCache = new();
    const TypeAttributes DynamicClassAttributes =
        TypeAttributes.Public | TypeAttributes.AutoClass | TypeAttributes.BeforeFieldInit;
    /// <summary>
    /// FamANDAssem (2) combined with Family (4) gives 6, which is the Public access value. The
    /// constructor and the accessors below are therefore public.
    /// </summary>
    const MethodAttributes ConstructorAttributes =
        MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.SpecialName
        | MethodAttributes.RTSpecialName;
    const MethodAttributes GetterSetterAttributes =
        MethodAttributes.FamANDAssem | MethodAttributes.Family
        | MethodAttributes.HideBySig | MethodAttributes.SpecialName;

    /// <summary>
    /// Emits a private backing field named with a leading underscore. It adds a getter that loads
    /// that field from the instance and a setter that stores its argument into it, then attaches
    /// both to a new property.
    /// </summary>
    static void BuildProperty(TypeBuilder typeBuilder, string propertyName, Type propertyType) {
        var fieldBuilder = typeBuilder.DefineField(
                                $"_{propertyName}",
                                propertyType,
                                FieldAttributes.Private);

        var propertyBuilder = typeBuilder.DefineProperty(
            propertyName,
            PropertyAttributes.HasDefault,
            propertyType,
            null);
        // Define get and set methods
        var methodBuilderGet = typeBuilder.DefineMethod(
                                             $"get_{propertyName}",
                                             GetterSetterAttributes,
                                             propertyType,
                                             Type.EmptyTypes);
        // get
        var propertyGetGenerator = methodBuilderGet.GetILGenerator();
        propertyGetGenerator.Emit(OpCodes.Ldarg_0);
        propertyGetGenerator.Emit(OpCodes.Ldfld, fieldBuilder);
        propertyGetGenerator.Emit(OpCodes.Ret);

        // set
        var methodBuilderSet =
            typeBuilder.DefineMethod($"set_{propertyName}",
                                     GetterSetterAttributes,
                                     null,
                                     [propertyType]);

        var setIl = methodBuilderSet.GetILGenerator();
        var local0 = setIl.DefineLabel();
        var local1 = setIl.DefineLabel();
        setIl.MarkLabel(local0);
        setIl.Emit(OpCodes.Ldarg_0);
        setIl.Emit(OpCodes.Ldarg_1);
        setIl.Emit(OpCodes.Stfld, fieldBuilder);
        setIl.Emit(OpCodes.Nop);
        setIl.MarkLabel(local1);
        setIl.Emit(OpCodes.Ret);
        // Asign Set and Get methods to Property
        propertyBuilder.SetGetMethod(methodBuilderGet);
        propertyBuilder.SetSetMethod(methodBuilderSet);
        }

    static Type BuildType(string assemblyStringName, Dictionary<string, Type> properties) {
        // An empty property map yields the plain object type, and no dynamic assembly is created.
        if (properties.Count <= 0) return typeof(object);
        var aName = new AssemblyName(assemblyStringName);
        // Each new key defines its own run-only dynamic assembly. That assembly stays loaded for
        // the life of the process.
        var ab = AssemblyBuilder.DefineDynamicAssembly(aName, AssemblyBuilderAccess.Run);

        // Define a module
        var mb =  ab.DefineDynamicModule("MainModule");
        // Define a public class named after the assembly.
        var tb = mb.DefineType(aName.FullName, DynamicClassAttributes);
        // Define a public default constructor
        tb.DefineDefaultConstructor(ConstructorAttributes);
        // Building Auto Property with Logic.
        foreach (var kvp in properties) BuildProperty(tb, kvp.Key, kvp.Value);

        return tb.CreateType();
        }

    public static D2OConverter GetConverter(Dictionary<string, Type> properties) {
        // Sorting by name means the same properties given in any order produce the same type name
        // and the same name order.
        var kvps = properties.OrderBy(kvp => kvp.Key).ToArray();
        var propNames = kvps.Select(pnt => pnt.Key).ToArray();

        // The name joins the hash of the comma-joined names with the hash of the comma-joined
        // assembly-qualified type names. '-' becomes 'N', so a hash of -123 reads N123. String
        // hash codes differ between processes, so these names only hold within one run, which is
        // enough for the in-memory cache.
        var assemblyStringName = $"CorrectorDtoAsm_{string.Join(',', propNames).GetHashCode()}_{
            string.Join(',', kvps.Select(pnt => pnt.Value.AssemblyQualifiedName)).GetHashCode()}"
                                 .Replace('-', 'N');

        var t = TypesCache.GetOrAdd(assemblyStringName,
                                    _ => new Lazy<Type>(() => BuildType(assemblyStringName, properties))).Value;
        
        return new(propNames, t);
        }
}
