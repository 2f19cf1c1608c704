/*
 * Wraps an upgrade handler together with instances of its extension types and passes every upgrade
 * hook to both: the handler first, then the extensions in the order the handler lists them.
 * CanUpgradeFrom must run first, because it stores the match result in CanUpgrade and every other
 * hook returns at once while that flag is false, which is its default. Extensions are wrapped in
 * HandlerInfo too, so each keeps its own flag and is asked only when its parent matched. OnPrepare
 * reaches only handlers whose type overrides it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Lanlafen.Orm;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  internal class HandlerInfo : IDorsanexUpgradeHandler
  {
    private IDorsanexUpgradeHandler Handler { get; init; }
    public bool CanUpgrade { get; private set; }
    public HandlerInfo[] Extensions { get; private set; }
    public string Name => Handler.GetType().Name;

    private HandlerInfo(IDorsanexUpgradeHandler handler)
    {
      ArgumentNullException.ThrowIfNull(nameof(handler));
      Handler = handler;
      Extensions = Array.Empty<HandlerInfo>();
    }

    /// <summary>
    /// Each type in the handler's Extensions is instantiated through Activator.CreateInstance and
    /// wrapped by the private constructor, so extension wrappers keep an empty Extensions array and
    /// nesting is one level deep; a null list leaves the array empty.
    /// </summary>
    public HandlerInfo(DorsanexUpgradeHandler handler)
      : this((IDorsanexUpgradeHandler)handler)
    {
      if (handler.Extensions != null)
        Extensions = handler.Extensions
                            .Select(handlerInfo => new HandlerInfo((IDorsanexUpgradeHandler)Activator.CreateInstance(handlerInfo)))
                            .ToArray();
    }

    public bool CanUpgradeFrom(System.Version oldVersion, System.Version newVersion)
    {
      CanUpgrade = Handler.CanUpgradeFrom(oldVersion, newVersion);

      if (CanUpgrade) {
        // The extensions' results are discarded; the call only sets each extension's own
        // CanUpgrade, so an extension answering false is skipped in later hooks while its parent
        // still runs.
        foreach (var upgradeHandlerExtension in Extensions) {
          _ = upgradeHandlerExtension.CanUpgradeFrom(oldVersion, newVersion);
        }
      }
      return CanUpgrade;
    }

    public void AddUpgradeHints(ISet<UpgradeHint> hints)
    {
      if (!CanUpgrade)
        return;

      Handler.AddUpgradeHints(hints);

      foreach (var upgradeHandlerExtension in Extensions) {
        upgradeHandlerExtension.AddUpgradeHints(hints);
      }
    }

    public void BeforeAddAutoHints(ISet<UpgradeHint> hints)
    {
      if (!CanUpgrade)
        return;

      Handler.BeforeAddAutoHints(hints);

      foreach (var upgradeHandlerExtension in Extensions) {
        upgradeHandlerExtension.BeforeAddAutoHints(hints);
      }
    }


    public void AfterAddAutoHints(ISet<UpgradeHint> hints)
    {
      if (!CanUpgrade)
        return;

      Handler.AfterAddAutoHints(hints);

      foreach (var upgradeHandlerExtension in Extensions) {
        upgradeHandlerExtension.AfterAddAutoHints(hints);
      }
    }

    public void OnBeforeExecuteActions(UpgradeActionSequence actions)
    {
      if (!CanUpgrade)
        return;

      Handler.OnBeforeExecuteActions(actions);

      foreach (var upgradeHandlerExtension in Extensions) {
        upgradeHandlerExtension.OnBeforeExecuteActions(actions);
      }
    }

    public void OnUpgrade(HostUpgradeContext upgradeContext)
    {
      if (!CanUpgrade)
        return;

      Handler.OnUpgrade(upgradeContext);

      // The logger is resolved with GetRequiredService after the handler's own OnUpgrade, so a
      // missing ILogger registration throws before any extension runs.
      var logger = upgradeContext.ServiceProvider.GetRequiredService<ILogger<HandlerInfo>>();

      logger.LogInformation(
        "Starting extensions OnUpgrade for handler {handlerName}, total handler extensions to apply: {totalUpgradeHandlerExtensions}", this.Name, this.Extensions.Length);

      foreach (var upgradeHandlerExtension in Extensions) {
        logger.LogInformation(
          "Applying upgrade handler extension {upgradeHandlerExtensionName} start", upgradeHandlerExtension.Name);
        upgradeHandlerExtension.OnUpgrade(upgradeContext);
        logger.LogInformation(
          "Applying upgrade handler extension {upgradeHandlerExtensionName} end", upgradeHandlerExtension.Name);
      }
    }

    public void OnSchemaReady(UpgradeContext upgradeContext)
    {
      if (!CanUpgrade)
        return;

      Handler.OnSchemaReady(upgradeContext);

      foreach (var upgradeHandlerExtension in Extensions) {
        upgradeHandlerExtension.OnSchemaReady(upgradeContext);
      }
    }

    public bool SupportsOnPrepare
    {
      get
      {
        if (Handler.SupportsOnPrepare)
          return true;

        // For an extension wrapper Extensions is empty, so only its own handler's override counts.
        return Extensions.Any(handlerInfo => handlerInfo.SupportsOnPrepare);
      }
    }

    public void OnPrepare()
    {
      if (!CanUpgrade)
        return;

      if (!SupportsOnPrepare)
        return;

      if (Handler.SupportsOnPrepare)
        Handler.OnPrepare();

      foreach (var upgradeHandlerExtension in Extensions) {
        // Each extension wrapper also checks its own CanUpgrade inside OnPrepare.
        if (upgradeHandlerExtension.SupportsOnPrepare)
          upgradeHandlerExtension.OnPrepare();
      }
    }

    public void OnComplete(Domain domain)
    {
      if (!CanUpgrade)
        return;

      Handler.OnComplete(domain);

      foreach (var upgradeHandlerExtension in Extensions) {
        upgradeHandlerExtension.OnComplete(domain);
      }
    }
  }
}
