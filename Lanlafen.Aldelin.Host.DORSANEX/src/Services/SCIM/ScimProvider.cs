using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.SCIM;
using Lanlafen.Aldelin.Host.DORSANEX.Services.SCIM.Resources;
using Lanlafen.Aldelin.Host.Security.Scim.Resources;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.SCIM;

/// <summary>
/// The host's SCIM service: hands users (core or enterprise User schema) to UserScimProvider and groups
/// to GroupScimProvider, and describes the schemas of TypeSchemes. A failure is reported to the
/// monitor and thrown on.
/// </summary>
public class ScimProvider : IProvider
{
	private const string UserSchema = SampleConstants.Core2SchemaPrefix + "User";
	private const string GroupSchema = SampleConstants.Core2SchemaPrefix + "Group";

	private readonly UserScimProvider users;
	private readonly GroupScimProvider groups;
	private readonly IMonitor monitor;

	public IReadOnlyCollection<TypeScheme> Schema => new[]
	{
		TypeSchemes.UserTypeScheme,
		TypeSchemes.EnterpriseUserTypeScheme,
		TypeSchemes.GroupTypeScheme,
		TypeSchemes.ResourceTypesTypeScheme,
		TypeSchemes.SchemaTypeScheme,
		TypeSchemes.ServiceProviderConfigTypeScheme
	};

	private static bool IsUserSchema(string schemaIdentifier) =>
		schemaIdentifier == UserSchema || schemaIdentifier == SampleConstants.UserEnterpriseSchema;

	private Task<T> Run<T>(string correlationIdentifier, Func<T> action)
	{
		try
		{
			return Task.FromResult(action());
		}
		catch (Exception exception)
		{
			monitor.Report(exception, correlationIdentifier);
			throw;
		}
	}

	private static NotSupportedException NotSupported(string schema) => new($"SCIM schema {schema} is not supported");

	public Task<Resource> CreateAsync(Resource resource, string correlationIdentifier) =>
		Run<Resource>(correlationIdentifier, () => resource switch
		{
			Core2EnterpriseUser user => users.Create(user),
			Core2Group group => groups.Create(group),
			_ => throw NotSupported(resource?.GetType().Name)
		});

	public Task<Resource> RetrieveAsync(string schemaIdentifier, string identifier, string correlationIdentifier) =>
		Run<Resource>(correlationIdentifier, () => IsUserSchema(schemaIdentifier)
			? users.Retrieve(identifier)
			: schemaIdentifier == GroupSchema
				? groups.Retrieve(identifier)
				: throw NotSupported(schemaIdentifier));

	public Task<IReadOnlyCollection<Resource>> QueryAsync(string schemaIdentifier, string correlationIdentifier) =>
		Run<IReadOnlyCollection<Resource>>(correlationIdentifier, () => IsUserSchema(schemaIdentifier)
			? users.Query()
			: schemaIdentifier == GroupSchema
				? groups.Query()
				: throw NotSupported(schemaIdentifier));

	public Task<Resource> ReplaceAsync(Resource resource, string correlationIdentifier) =>
		Run<Resource>(correlationIdentifier, () => resource switch
		{
			Core2EnterpriseUser user => users.Replace(user),
			Core2Group group => groups.Replace(group),
			_ => throw NotSupported(resource?.GetType().Name)
		});

	public Task DeleteAsync(string schemaIdentifier, string identifier, string correlationIdentifier) =>
		Run(correlationIdentifier, () =>
		{
			if (IsUserSchema(schemaIdentifier))
				users.Delete(identifier);
			else if (schemaIdentifier == GroupSchema)
				groups.Delete(identifier);
			else
				throw NotSupported(schemaIdentifier);
			return true;
		});

	public ScimProvider(UserScimProvider users, GroupScimProvider groups, IMonitor monitor)
	{
		this.users = users;
		this.groups = groups;
		this.monitor = monitor;
	}
}
