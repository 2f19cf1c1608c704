/*
 * Creates an instance of the first type in an assembly that is assignable to a requested type. The
 * type's single public constructor is filled from a dependency injection container.
 */
using System;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;

public static class InstanceCreator
{
    public static T CreateInstance<T>(System.Reflection.Assembly assembly, IServiceProvider serviceProvider)
        where T : class
    {
        return CreateInternal(assembly.GetTypes().FirstOrDefault(x => typeof(T).IsAssignableFrom(x))!, serviceProvider) as T;
    }

    public static object CreateInstance(Type instanceType, System.Reflection.Assembly assembly, IServiceProvider serviceProvider)
    {
        return CreateInternal(assembly.GetTypes().FirstOrDefault(x => instanceType.IsAssignableFrom(x))!, serviceProvider);
    }

    private static object CreateInternal(Type type, IServiceProvider serviceProvider)
    {
        // FirstOrDefault yields null when no type in the assembly matches, which ends here with
        // ArgumentNullException.
        ArgumentNullException.ThrowIfNull(type);

        // Every public constructor's parameters are resolved before the count is checked. An
        // unregistered parameter type therefore throws from GetRequiredService, even on a type
        // that is then rejected.
        var constructors = type.GetConstructors().Select(x => new
        {
            constructor = x,
            parameters = x.GetParameters().Select(p => new { type = p.ParameterType, value = serviceProvider.GetRequiredService(p.ParameterType) }).ToArray()
        }).ToArray();

        if (constructors.Length == 0)
            throw new InvalidOperationException("No callable constructor found");

        if (constructors.Length > 1)
            throw new InvalidOperationException("Has multiple callable constructors");

        var constructor = constructors.First();
        return constructor.constructor.Invoke(constructor.parameters.Select(x => x.value).ToArray());
    }
}
