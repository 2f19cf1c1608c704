using System;
using Diagnostics;
using ErrorReporting;
using LicenseValidation;
using LicenseValidatorService;
using ValidationModels;
using Versioning;
using Xunit;

namespace LicenseManager.Tests
{
    /// <summary>
    /// Online activation and validation against the refusing licence service stand-in, which the
    /// LicenseServiceAddress setting (App.config) points the program at.
    /// </summary>
    public class OnlineActivationTests
    {
        [Fact]
        public void RefusedActivationAndValidationComeBackAsSuch()
        {
            using (new RefusingLicenseServer(18732))
            {
                ValidationError2 activation = LicenseServiceHelper.RequestHardwareLicense(new MachineReport("licence text", "hardware id"));
                LicenseValidationResult validation = LicenseServiceHelper.CheckLicenseValidity(new LicenseVersionInfo("licence text", DateTime.UtcNow.Date.AddDays(30), "4.6.8", "hardware id"));

                Assert.True(activation.HasError);
                Assert.Equal(RefusingLicenseServer.RefusalText, activation.ErrorText);
                Assert.True(string.IsNullOrEmpty(activation.ReadCode()));
                Assert.Equal(false, validation.IsValid);
                Assert.Equal(RefusingLicenseServer.RefusalText, validation.ErrorText);
            }
        }
    }
}
