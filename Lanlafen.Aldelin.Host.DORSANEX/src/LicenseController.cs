/*
 * Returns license details and a license request, and installs a license from a file uploaded in
 * the current request. All work is passed to ILicenseService. Install reads the upload through
 * ControllerUtils and refuses to call the service when no file content arrives.
 */
using DORSANEX.Core;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Authorize]
    [Route("api/[controller]")]
    public class LicenseController : Controller
    {
        private readonly ILicenseService licenseService;

        [HttpGet("get")]
        public Task<LicenseViewModel> Get(System.Threading.CancellationToken cancellationToken) => licenseService.GetAsync(cancellationToken);

        [HttpGet("request")]
        public Task<LicenseRequestModel> GetRequest() => licenseService.GetLicenseRequestAsync();

        [HttpPost("install")]
        public async Task<InstallResult> Install()
        {
            // data stays null when no file was uploaded, so both a missing file and an empty file
            // reach the check below.
            string data = default;
            var file = await ControllerUtils.GetUploadedFileAsync(Request);
            if (file != null)
            {
                data = file.Data;
            }
            if (string.IsNullOrEmpty(data))
            {
                // The exception is thrown from the action rather than returned as a status code.
                throw new InvalidOperationException("License data is required.");
            }

            return await licenseService.InstallAsync(data);
        }

        public LicenseController(ILicenseService licenseService)
        {
            this.licenseService = licenseService;
        }
    }
}
