// Stand-in for the aspect attributes of Lanlafen.Aspects that the weaver plug-in weaves, with the settings
// the plug-in reads from them.
using System;

namespace Lanlafen.Aspects
{
    // Property accessors call the declaring type's Read<suffix>/Write<suffix> handlers instead of a
    // backing field.
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, Inherited = false)]
    public sealed class ReplaceAutoProperty : Attribute
    {
        public ReplaceAutoProperty(string handlerMethodSuffix)
        {
            HandlerMethodSuffix = handlerMethodSuffix;
        }

        public string HandlerMethodSuffix { get; private set; }
    }

    // Constructors call a handler method when they complete, and an error handler when they throw.
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor, Inherited = false)]
    public sealed class ImplementConstructorEpilogue : Attribute
    {
        public ImplementConstructorEpilogue(Type handlerType, string handlerMethodName, string errorHandlerMethodName)
        {
            HandlerType = handlerType;
            HandlerMethodName = handlerMethodName;
            ErrorHandlerMethodName = errorHandlerMethodName;
        }

        public Type HandlerType { get; private set; }

        public string HandlerMethodName { get; private set; }

        public string ErrorHandlerMethodName { get; private set; }
    }

    // The method body only throws, with the given text as the message when there is one.
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property, Inherited = false)]
    public sealed class NotSupportedAttribute : Attribute
    {
        public NotSupportedAttribute()
        {
        }

        public NotSupportedAttribute(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }
    }

    // The type gets a protected constructor taking these parameter types and passing them to the base
    // constructor.
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class ImplementConstructor : Attribute
    {
        public ImplementConstructor(params Type[] parameterTypes)
        {
            ParameterTypes = parameterTypes;
        }

        public Type[] ParameterTypes { get; private set; }
    }

    // The type gets a static factory method taking these parameter types and calling its constructor.
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class ImplementFactoryMethod : Attribute
    {
        public ImplementFactoryMethod(params Type[] parameterTypes)
        {
            ParameterTypes = parameterTypes;
        }

        public Type[] ParameterTypes { get; private set; }
    }

    // Put on a property whose value is kept under another name than its own.
    [AttributeUsage(AttributeTargets.Property, Inherited = false)]
    public sealed class OverrideFieldNameAttribute : Attribute
    {
        public OverrideFieldNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
