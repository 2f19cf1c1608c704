/*
 * Fills each public field of a type, found by token in this assembly's manifest module, with a
 * delegate to a method whose token comes from that field's own token. The static constructor runs
 * the bootstrapper and caches the module before BindEventHandlers can use it. Every reflection
 * step goes through one of the small NoInlining wrappers below.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace ReflectionBinding
{
    internal class EventBinder
    {
        /// <summary>
        /// Set once by the static constructor; every token lookup in BindEventHandlers resolves
        /// against this module.
        /// </summary>
        internal static object TargetModule;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void BindEventHandlers(int typemdt)
        {
            // The caller passes only a row number, and the fixed offset turns it into the full
            // token that ResolveType expects.
            Type type = EventBinder.ResolveType2(EventBinder.TargetModule, 33554432 + typemdt);
            System.Reflection.FieldInfo[] fields = type.GetFields();
            for (int i = 0; i < fields.Length; i++)
            {
                System.Reflection.FieldInfo fieldInfo = fields[i];
                // Each field's method is found by adding a fixed offset to the field's own
                // metadata token, so fields and methods must line up one to one.
                System.Reflection.MethodInfo method = (System.Reflection.MethodInfo)EventBinder.ResolveMethod2(EventBinder.TargetModule, EventBinder.GetMetadataToken(fieldInfo) + 100663296);
                // The looked-up type also serves as the delegate type, and the null target stores
                // each delegate as a static field value.
                EventBinder.SetFieldValue(fieldInfo, null, (MulticastDelegate)EventBinder.CreateEventDelegate(type, method));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public EventBinder()
        {
            EventBinder.InitializeBindingRuntime();
        }

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        static EventBinder()
        {
            EventBinder.InitializeBindingRuntime();
            // The bootstrapper runs first, so TargetModule is set only after that initialization.
            EventBinder.TargetModule = EventBinder.GetManifestModule(EventBinder.GetTypeFromHandleValue(typeof(EventBinder).TypeHandle).Assembly);
        }

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Type ResolveType2(object A_0, int A_1)
        {
            return ((Module)A_0).ResolveType(A_1);
        }

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMetadataToken(object A_0) => ((MemberInfo)A_0).MetadataToken;

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolveMethod2(object A_0, int A_1) => ((Module)A_0).ResolveMethod(A_1);

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateEventDelegate(Type A_0, object A_1) => Delegate.CreateDelegate(A_0, (System.Reflection.MethodInfo)A_1);

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFieldValue(object A_0, object A_1, object A_2) => ((System.Reflection.FieldInfo)A_0).SetValue(A_1, A_2);

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeBindingRuntime() => Bootstrap.Bootstrapper.Initialize();

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static Type GetTypeFromHandleValue(RuntimeTypeHandle A_0) => Type.GetTypeFromHandle(A_0);

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetManifestModule(object A_0) => ((Assembly)A_0).ManifestModule;

        internal delegate void ValueCallback(object _);
    }
}
