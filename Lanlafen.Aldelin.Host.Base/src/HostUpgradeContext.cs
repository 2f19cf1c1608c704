/*
 * Carries the service provider for an upgrade run, exposed through HostUpgradeScope as the current
 * context.
 */
using System;
using Microsoft.Extensions.DependencyInjection;

namespace Lanlafen.Aldelin.Host.Base
{
  public class HostUpgradeContext
  {
    public IServiceProvider ServiceProvider {get;}

    public HostUpgradeContext(IServiceProvider serviceProvider)
    {
      ServiceProvider = serviceProvider;
    }
  }
}
