/*
 * Serves OpenIdConnectOptions by reusing the MicrosoftIdentityOptions monitor, since
 * MicrosoftIdentityOptions derives from OpenIdConnectOptions. Get runs every registered
 * IPostConfigureOptions on the fetched object before returning it.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.Extensions.Options;
using Microsoft.Identity.Web;

namespace Lanlafen.Aldelin.Host.Security.Authentication;

public class OpenIdConnectOptionsMonitor(IOptionsMonitor<MicrosoftIdentityOptions> microsoftIdentityOptionsMonitor, IEnumerable<IPostConfigureOptions<OpenIdConnectOptions>> postConfigures) : IOptionsMonitor<OpenIdConnectOptions>
{
    /// <summary>
    /// Unlike Get, this returns the object without running the post-configure steps.
    /// </summary>
    public OpenIdConnectOptions CurrentValue => microsoftIdentityOptionsMonitor.CurrentValue;

    public OpenIdConnectOptions Get(string name)
    {
        var microsoftOptions = microsoftIdentityOptionsMonitor.Get(name);
        // Post-configures run in registration order and modify the same object that is returned.
        foreach (var postConfigure in postConfigures)
        {
            postConfigure.PostConfigure(name, microsoftOptions);
        }

        return microsoftOptions;
    }

    /// <summary>
    /// No change notifications are raised.
    /// </summary>
    public IDisposable OnChange(Action<OpenIdConnectOptions, string> listener) => null;
}
