/*
 * Builds a flat type name from the namespace, the generic argument names and the type name.
 * Generic arguments are normalized recursively without their own arguments, arrays become 'Array'
 * suffixes, and nested types are prefixed by their declaring types.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public static class TypeExtensions
{
    public static string GetNormalizedName(this Type type)
    {
        return NormalizeTypeName(type);
    }

    private static string NormalizeTypeName(Type modelType, bool ignoreGenericArgs = false)
    {
        var typeName = GetTypeName(modelType); 
        // Example: List<int> gives 'System.Collections.Generic.System.Int32List'.
        return $"{modelType.Namespace}.{(ignoreGenericArgs ? "" : NormalizeGenericArgs(modelType))}{typeName}";
    }

    private static string GetTypeName(Type type)
    {
        var arrayRanks = "";
        // Outer ranks come first, so int[,] gives 'Int32Array2D' and int[][] gives
        // 'Int32ArrayArray'.
        while (type.IsArray)
        {
            arrayRanks += GetArrayName(type.GetArrayRank());
            type = type.GetElementType();   
        }
        var rawTypeName = type.Name;
        var namespaceName = GetParentType(type);
        var typeName = rawTypeName.Split('`').First();
        return namespaceName + typeName + arrayRanks;
    }

    private static string GetArrayName(int dimensions) => "Array" + (dimensions == 1 ? "" : dimensions + "D");

    private static object GetParentType(Type type) => !type.IsNested ? "" : (GetTypeName(type.DeclaringType) + ".");

    private static string NormalizeGenericArgs(Type modelType)
    {
        return modelType.GetGenericArguments()
            .Select(ga => NormalizeTypeName(ga, ignoreGenericArgs: true))
            .Aggregate("", (previous, current) => previous + current);
    }
}
