using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Lanlafen.Licensing.Manager.Properties;
using Licensing;
using StartupGuard;
using Xunit;

namespace LicenseManager.Tests
{
    /// <summary>
    /// The window the start opens past the licence check, built over the program's own licence file
    /// on an X server of its own (Xvfb), which Mono's WinForms needs.
    /// </summary>
    public class LicenseFormTests
    {
        [Fact]
        public void WindowShowsTheExpiredTrial()
        {
            // Xvfb picks a free display and writes its number once it takes clients; -terminate ends it
            // ten seconds after its last client, this test process, has gone.
            Process xvfb = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -terminate 10 -nolisten tcp") { UseShellExecute = false, RedirectStandardOutput = true });
            Environment.SetEnvironmentVariable("DISPLAY", ":" + xvfb.StandardOutput.ReadLine());

            using (LicenseForm form = new LicenseForm(new LicenseManager2(typeof(Launcher).Assembly.Location)))
            {
                form.Show();

                Assert.Contains(form.Controls.Cast<Control>(), c => c.Text == Resources.YourTrialIsExpiredPleaseAcquireCommercialLicense);
            }
        }
    }
}
