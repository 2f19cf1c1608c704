/*
 * Registers the SCIM provider, monitor, user and group providers and their Core2 repositories as
 * transient services, so each resolution gets a fresh instance.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.SCIM;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.SCIM;

public static class AddScimServiceCollectionExtension
{
	public static IServiceCollection AddScim(this IServiceCollection services) =>
		services.AddTransient<IProvider, ScimProvider>()
			.AddTransient<IMonitor, ScimMonitor>()
			.AddTransient<UserScimProvider>()
			.AddTransient<Core2UserRepository>()
			.AddTransient<GroupScimProvider>()
			.AddTransient<Core2GroupRepository>();
}
