/*
 * Raises OnLicenseInstalled to subscribers when Notify is called; does nothing without
 * subscribers.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class LicenseServiceNotifier
{
    public event EventHandler OnLicenseInstalled;

    public void Notify()
    {
        OnLicenseInstalled?.Invoke(this, EventArgs.Empty);
    }
}
