using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Lanlafen.Licensing.Manager.Properties;
using Licensing;
using StartupGuard;
using TextInputDialogs;
using Xunit;

namespace LicenseManager.Tests
{
    /// <summary>
    /// The window the start opens past the licence check, built over the program's own licence file
    /// on an X server of its own (Xvfb), which Mono's WinForms needs.
    /// </summary>
    public class LicenseFormTests
    {
        static LicenseFormTests()
        {
            // Xvfb picks a free display and writes its number once it takes clients; -terminate ends it
            // ten seconds after its last client, this test process, has gone.
            Process xvfb = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -terminate 10 -nolisten tcp") { UseShellExecute = false, RedirectStandardOutput = true });
            Environment.SetEnvironmentVariable("DISPLAY", ":" + xvfb.StandardOutput.ReadLine());
        }

        [Fact]
        public void WindowShowsTheExpiredTrial()
        {
            using (LicenseForm form = new LicenseForm(new LicenseManager2(typeof(Launcher).Assembly.Location)))
            {
                form.Show();

                Assert.Contains(form.Controls.Cast<Control>(), c => c.Text == Resources.YourTrialIsExpiredPleaseAcquireCommercialLicense);
            }
        }

        [Fact]
        public void InstallKeyRefusesAMadeUpKey()
        {
            string refusal = null;
            // Answers the modal windows the click opens: the key dialog gets a made-up key, and the
            // message box (Mono's, which keeps its text in UIAMessage) is read and closed.
            EventHandler answer = (sender, e) =>
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (open is TextInputDialog dialog)
                    {
                        dialog.SetText("made-up key");
                        dialog.DialogResult = DialogResult.OK;
                    }
                    else if (open.GetType().Name == "MessageBoxForm")
                    {
                        refusal = (string)open.GetType().GetProperty("UIAMessage", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(open);
                        open.DialogResult = DialogResult.OK;
                    }
                }
            };
            using (LicenseForm form = new LicenseForm(new LicenseManager2(typeof(Launcher).Assembly.Location)))
            {
                form.Show();
                Application.Idle += answer;
                try
                {
                    ((Button)typeof(LicenseForm).GetField("installKeyButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).PerformClick();
                }
                finally
                {
                    Application.Idle -= answer;
                }
            }

            Assert.Equal(Resources.LooksLikeNotCompanyLicense, refusal);
        }
    }
}
