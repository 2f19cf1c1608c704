/*
 * Checks and installs a license through the license manager, at License/validate and
 * License/install.
 */
using Lanlafen.DORSANEX.LicenseManagement;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.Core.Microservice.Controllers
{
    [ApiController]
    [Route("[controller]")]
    public class LicenseController : ControllerBase
    {
        private readonly ILicenseManager licenseManager;

        public LicenseController(ILicenseManager licenseManager)
        {
            this.licenseManager = licenseManager;
        }

        [HttpGet("validate")]
        public ValidationResult Validate()
        {
            return licenseManager.ValidateLicense();
        }

        [HttpPost("install")]
        public void Install([FromBody] string license)
        {
            // The returned task is discarded, so the request completes without waiting for
            // installation to end or reporting its result.
            _ = licenseManager.InstallLicenseAsync(license);
        }
    }
}
