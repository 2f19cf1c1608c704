/*
 * Resolves IAuditService from the service provider on each Get call, so the instance's lifetime
 * follows its container registration.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class AuditServiceFactory : IAuditServiceFactory
	{
		private readonly IServiceProvider serviceProvider;

		public IAuditService Get()
		{
			return serviceProvider.GetRequiredService<IAuditService>();
		}

		public AuditServiceFactory(IServiceProvider serviceProvider)
		{
			this.serviceProvider = serviceProvider;
		}
	}
}
