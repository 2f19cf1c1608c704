/*
 * Two-stage fluent builder for authorization options. The start stage fixes the security token
 * provider type through a generic constraint. The end stage collects permission container types.
 * The internal Build then reads each container's public static fields into key and field-name
 * pairs and rejects empty or duplicate keys. It maps each key to its field name in the options and
 * registers the token provider as a singleton. All WithPermissionsContainer calls must come before
 * Build, since Build reads the set only once.
 */
using DORSANEX.Core.Gateway;
using Microsoft.Extensions.DependencyInjection;
using System.Reflection;

namespace DORSANEX.Core.Microservice.AuthorizationOptions;

public class DorsanexAuthorizationOptionsBuildStart
{
	public DorsanexAuthorizationOptionsBuildEnd WithGatewaySecurityTokenProvider<TTokenProvider>() where TTokenProvider : class, IGatewaySecurityTokenProvider
		=> new(typeof(TTokenProvider));
}

public class DorsanexAuthorizationOptionsBuildEnd
{
	/// <summary>
	/// Checked in the constructor and used only in Build, where it is registered against the
	/// provider interface.
	/// </summary>
	private readonly Type tokenProvider;

	/// <summary>
	/// A set, so adding the same container type twice extracts its fields once and cannot cause a
	/// false duplicate-key error.
	/// </summary>
	private readonly HashSet<Type> permissionContainers = [];

	/// <summary>
	/// The constructor is public and takes a plain Type, so it checks at runtime what the generic
	/// start stage enforces at compile time; an interface, an abstract class or an unrelated type
	/// throws ArgumentException.
	/// </summary>
	public DorsanexAuthorizationOptionsBuildEnd(Type gatewaySecurityTokenProvider)
	{
		if (gatewaySecurityTokenProvider == null)
		{
			throw new ArgumentNullException(nameof(gatewaySecurityTokenProvider));
		}
		if (gatewaySecurityTokenProvider.IsInterface || gatewaySecurityTokenProvider.IsAbstract || !typeof(IGatewaySecurityTokenProvider).IsAssignableFrom(gatewaySecurityTokenProvider))
		{
			throw new ArgumentException($"Type '{gatewaySecurityTokenProvider.FullName}' should be non abstract type implementing interface '{typeof(IGatewaySecurityTokenProvider).FullName}'", nameof(gatewaySecurityTokenProvider));
		}
		tokenProvider = gatewaySecurityTokenProvider;
	}

	public DorsanexAuthorizationOptionsBuildEnd WithPermissionsContainer(Type typeWithPermissions, params Type[] aditionalTypesWithPermissions)
	{
		// A null params array counts as empty, and typeWithPermissions is appended after the
		// others; order does not matter because the types go into a set.
		IEnumerable<Type> aditionalTypesWithPermissions2 = (aditionalTypesWithPermissions ?? Array.Empty<Type>()).Concat([typeWithPermissions]);
		return WithPermissionsContainer(aditionalTypesWithPermissions2);
	}

	public DorsanexAuthorizationOptionsBuildEnd WithPermissionsContainer(IEnumerable<Type> aditionalTypesWithPermissions)
	{
		// A null sequence adds nothing; the method returns this so calls can be chained.
		foreach (Type item in aditionalTypesWithPermissions ?? Array.Empty<Type>())
		{
			permissionContainers.Add(item);
		}
		return this;
	}

	internal DorsanexAuthorizationOptions Build(IServiceCollection services)
	{
		(string Key, string ConstantName, Type OwnerType)[] array = permissionContainers.SelectMany(ExtractPermissions).ToArray();
		// Empty keys are checked first because ToDictionary throws on a null key. The duplicate
		// check runs before ToDictionary so its clearer message replaces the dictionary's own
		// exception. Services are registered only after both checks pass.
		EnsurePermissionsHasNoEmptyKeys(array);
		EnsurePermissionsHasNoDuplicateKeys(array);
		DorsanexAuthorizationOptions result = new DorsanexAuthorizationOptions(array.ToDictionary(x => x.Key, x => x.ConstantName));
		services.AddSingleton(typeof(IGatewaySecurityTokenProvider), tokenProvider);
		return result;
	}

	/// <summary>
	/// Groups the offending fields by owner type, producing for example "Owner type 'X' contains
	/// empty static members: A, B", and joins the groups with ". ".
	/// </summary>
	private void EnsurePermissionsHasNoEmptyKeys((string Key, string ConstantName, Type OwnerType)[] permissions)
	{
		(string Key, string ConstantName, Type OwnerType)[] array = permissions.Where(((string Key, string ConstantName, Type OwnerType) x) => string.IsNullOrEmpty(x.Key)).ToArray();
		if (array.Any())
		{
			IEnumerable<string> values = from x in array.GroupBy(((string Key, string ConstantName, Type OwnerType) x) => x.OwnerType)
				select "Owner type '" + x.Key.FullName + "' contains empty static members: " + string.Join(", ", x.Select(((string Key, string ConstantName, Type OwnerType) m) => m.ConstantName));
			string arg = string.Join(". ", values);
			throw new InvalidOperationException("Detected empty permissions. " + arg);
		}
	}

	/// <summary>
	/// Groups by key and keeps only groups with more than one entry. For example, if two containers
	/// each declare a field whose value is "read", both are listed as Owner.Field.
	/// </summary>
	private void EnsurePermissionsHasNoDuplicateKeys((string Key, string ConstantName, Type OwnerType)[] permissions)
	{
		(string Key, (string Key, string ConstantName, Type OwnerType)[] values)[] array = (from x in permissions.GroupBy(((string Key, string ConstantName, Type OwnerType) x) => x.Key)
			select (x.Key, x.ToArray())).Where<(string, (string, string, Type)[])>(((string Key, (string Key, string ConstantName, Type OwnerType)[] values) x) => x.values.Length > 1).ToArray();
		if (array.Any())
		{
			IEnumerable<string> values = from x in array
				select "Permission key '" + x.Key + "' declared multiple times: " + string.Join(", ", x.values.Select(((string Key, string ConstantName, Type OwnerType) v) => v.OwnerType.FullName + "." + v.ConstantName));
			string arg = string.Join(". ", values);
			throw new InvalidOperationException("Detected duplicate permission keys. " + arg);
		}
	}

	/// <summary>
	/// Takes every public static field, const fields included. The field value's ToString becomes
	/// the key, so a null value gives a null key, and the field name becomes ConstantName. The
	/// query is lazy and runs when Build calls ToArray.
	/// </summary>
	private IEnumerable<(string Key, string ConstantName, Type OwnerType)> ExtractPermissions(Type permissionsContainer)
	{
		IEnumerable<(string, string, Type)> enumerable = from x in permissionsContainer.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public)
			select (x.GetValue(null)?.ToString(), x.Name, permissionsContainer);
		return enumerable;
	}
}
