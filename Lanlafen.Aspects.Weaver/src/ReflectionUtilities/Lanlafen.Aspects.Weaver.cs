/*
 * Fills public fields of a type with delegates that are looked up by metadata token in this
 * assembly's manifest module. The static constructor captures that module once, after calling
 * Bootstrap.Initializer.WarmUp. BindDelegateFields then resolves the target type from an offset,
 * derives a method token from each field's own token, and stores a new delegate in that field.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace ReflectionUtilities
{
	/// <summary>
	/// Each helper takes and returns object and casts inside, so the module and members pass
	/// between them untyped.
	/// </summary>
	internal class DelegateBinder
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		static DelegateBinder()
		{
			EnsureLicensingInitialized();
			// The static constructor runs before any static member is used, so BindDelegateFields
			// never reads ManifestModule unset.
			ManifestModule = GetManifestModule(ResolveTypeFromHandle(typeof(DelegateBinder).TypeHandle).Assembly);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DelegateBinder()
		{
			EnsureLicensingInitialized();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Type ResolveTypeFromHandle(RuntimeTypeHandle handle)
		{
			return Type.GetTypeFromHandle(handle);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetManifestModule(object assembly)
		{
			return ((Assembly)assembly).ManifestModule;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void BindDelegateFields(int typemdt)
		{
			// typemdt is added to a fixed base: for example, typemdt 5 gives token 33554437, which
			// ResolveType looks up in the manifest module.
			Type type = ResolveModuleType(DelegateBinder.ManifestModule, 33554432 + typemdt);
			FieldInfo[] fields = type.GetFields();
			int i = 0;
			while (i < fields.Length)
			{
				FieldInfo fieldInfo = fields[i];
				// Each field's method token is the field's own token plus a fixed offset, so
				// fields and methods must stay paired in token order.
				MethodInfo methodInfo = (MethodInfo)ResolveModuleMethod(DelegateBinder.ManifestModule, GetMetadataToken(fieldInfo) + 100663296);
				// The null target means the value is stored in a static field.
				SetFieldValue(fieldInfo, null, (MulticastDelegate)CreateDelegate(type, methodInfo));
				i++;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Type ResolveModuleType(object obj, int token)
		{
			return ((Module)obj).ResolveType(token);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMetadataToken(object obj)
		{
			return ((MemberInfo)obj).MetadataToken;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ResolveModuleMethod(object obj, int token)
		{
			return ((Module)obj).ResolveMethod(token);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateDelegate(Type obj, object value)
		{
			return Delegate.CreateDelegate(obj, (MethodInfo)value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFieldValue(object obj, object target, object val)
		{
			((FieldInfo)obj).SetValue(target, val);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void EnsureLicensingInitialized()
		{
			global::Bootstrap.Initializer.WarmUp();
		}

		internal delegate void BindingCallback(object o);

		/// <summary>
		/// Set only by the static constructor.
		/// </summary>
		internal static object ManifestModule;
	}
}
