using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using App.Licensing;
using App.Licensing2;
using LicenseModels;
using Licensing;
using ResourceStrings;
using StartupGuard;
using Xunit;

namespace LicenseManager.Tests
{
    /// <summary>
    /// The licence file checks the program makes, each on a program path of its own in a temporary
    /// folder whose licence subfolder takes precedence over the shared one.
    /// </summary>
    public class LicenseFileTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "LicenseManager.Tests", Guid.NewGuid().ToString("N"));
        private readonly string programPath;

        public LicenseFileTests()
        {
            programPath = Path.Combine(folder, "bin", "Lanlafen.Licensing.Manager.exe");
            Directory.CreateDirectory(LocalLicenseFolder(programPath));
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TrialWithoutInstalledLicenseExpiresByUsedDays()
        {
            LicenseInfo license = new LicenseManager2(programPath).LoadLicense();

            // MaxNodes and LicenseVersion carry the evaluation days and the days used.
            Assert.Equal(Lanlafen.Licensing.LicenseType.Trial, license.LicenseType);
            Assert.Equal(DateTime.UtcNow.Date.AddDays(license.MaxNodes - license.LicenseVersion + 1), license.ExpirationDate);
            Assert.Equal(license.MaxNodes >= license.LicenseVersion, license.IsSignatureValid);
            Assert.False(license.IsValid);
        }

        [Fact]
        public void ClockSetBackOrUntouchedForADayCounts()
        {
            LicenseManager2 manager = new LicenseManager2(programPath);
            string stamp = Path.Combine(Path.GetTempPath(), StringTable.oKmsK9LhMR(5708));

            manager.TouchLicenseFile();
            Assert.False(manager.IsClockRolledBack());
            File.SetLastWriteTimeUtc(stamp, DateTime.UtcNow.AddHours(2));
            Assert.True(manager.IsClockRolledBack());
            File.SetLastWriteTimeUtc(stamp, DateTime.UtcNow.AddDays(-2));
            Assert.True(manager.IsClockRolledBack());
        }

        [Fact]
        public void MadeUpLicenseAndKeyAreRefused()
        {
            string madeUp = Convert.ToBase64String(Encoding.UTF8.GetBytes(new string('x', 1600)));
            LicenseDetails license = new LicenseChecker(programPath).BuildLicenseRecord(madeUp, madeUp);

            Assert.False(license.IsEvaluation);
            Assert.False(license.IsAuthorized);
            Assert.False(license.IsValid);
            Assert.False(string.IsNullOrEmpty(license.Tag));
        }

        [Fact]
        public void LauncherGetsNoLicenseWithoutAValidOne()
        {
            Directory.CreateDirectory(LocalLicenseFolder(typeof(Launcher).Assembly.Location));

            Assert.Throws<LicenseException>(() => System.ComponentModel.LicenseManager.Validate(typeof(Launcher)));
        }

        /// <summary>
        /// The licence folder LicenseManager2 and LicenseChecker look for next to the program.
        /// </summary>
        private static string LocalLicenseFolder(string program)
        {
            string parent = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(program), StringTable.oKmsK9LhMR(5680)));
            return Path.Combine(parent, StringTable.oKmsK9LhMR(5688));
        }
    }
}
