/*
 * Serves server facts under api/System: the status held by the injected provider, this assembly's
 * version, the local UTC offset, the time zone as an IANA id and the local time with its offset.
 * The three log endpoints are the only actions here marked [Authorize], and each gets a
 * LogFileProvider injected per action. They list the DorsanexHost logs, download one log by name
 * after IsPlainFileName accepts it, or download all of them as a zip built by the provider.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Aldelin.Host.DORSANEX;
using TimeZoneConverter;

namespace Lanlafen.Aldelin.Host.Controllers
{
    [Route("api/[controller]")]
    public class SystemController : Controller
    {
        private readonly ISystemStatusProvider systemStatusProvider;

        public SystemController(ISystemStatusProvider systemStatusProvider)
        {
            this.systemStatusProvider = systemStatusProvider;
        }

        [HttpGet("getSystemState")]
        public ActionResult<SystemStatus> GetSystemState()
        {
            // The SystemStatus value is wrapped into ActionResult<SystemStatus> by implicit
            // conversion.
            return systemStatusProvider.SystemStatus;
        }

        [HttpGet("getSystemVersion")]
        public string GetSystemVersion()
        {
            // Reads the version of the assembly that contains this controller, not the entry
            // assembly, in four-part form such as 1.2.0.0.
            return GetType().Assembly.GetName().Version.ToString();
        }

        [HttpGet("getUtcOffset")]
        public double GetUtcOffset()
        {
            // Gives minutes and includes any daylight saving in force now, so UTC+05:30 gives 330
            // and zones west of UTC give negative values.
            return TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalMinutes;
        }

        [HttpGet("getServerTimezone")]
        public string GetServerTimezone()
        {
            if (OperatingSystem.IsWindows())
            {
                // Windows reports its own zone ids, which TZConvert maps to IANA names, for
                // example W. Europe Standard Time to Europe/Berlin.
                return TZConvert.WindowsToIana(TimeZoneInfo.Local.Id);
            }
            else if (OperatingSystem.IsLinux())
            {
                // On Linux the local id is already an IANA name, so it is returned unchanged.
                return TimeZoneInfo.Local.Id;
            }
            else 
            {
                // Any other platform, macOS included, gets this exception instead of a zone.
                throw new PlatformNotSupportedException();
            }
        }

        [HttpGet("getServerDateTime")]
        public DateTimeOffset GetServerDateTime()
        {
            // Carries the server's local offset, so clients can tell the server's wall clock apart
            // from UTC.
            return DateTimeOffset.Now;
        }

        [Authorize]
        [HttpGet("getLogList")]
        public LogFile[] GetLogList([FromServices] LogFileProvider logFileProvider)
        {
            return logFileProvider.GetLogList("DorsanexHost").OrderByDescending(x => x.ModifiedDate).ToArray();
        }

        [Authorize]
        [HttpGet("downloadLogFile")]
        public FileContentResult DownloadLogFile(string logFileName, [FromServices] LogFileProvider logFileProvider)
        {
            // The name is checked before the provider sees it, so it cannot point outside a single
            // file entry.
            if (!IsPlainFileName(logFileName))
            {
                throw new ArgumentException("Invalid log file name.", nameof(logFileName));
            }

            var file = logFileProvider.GetFile(logFileName);

            return new FileContentResult(file, MimeTypeHelper.Get(Path.GetExtension(logFileName)))
            {
                FileDownloadName = logFileName
            };
        }

        /// <summary>
        /// Accepts a bare file name such as app.log, and rejects blank names, "." and "..", and any
        /// name with a slash, backslash, colon or NUL. It also rejects any name that
        /// Path.GetFileName would shorten.
        /// </summary>
        private static bool IsPlainFileName(string fileName)
        {
            return !string.IsNullOrWhiteSpace(fileName)
                && fileName != "." && fileName != ".."
                && fileName.IndexOfAny(new[] { '/', '\\', ':', '\0' }) < 0
                && Path.GetFileName(fileName) == fileName;
        }

        [Authorize]
        [HttpGet("downloadLogs")]
        public FileContentResult DownloadLogs([FromServices] LogFileProvider logFileProvider)
        {
            var logs = logFileProvider.GetZipLogs("DorsanexHost");

            // The content type follows the extension of the file name the provider chose for the
            // zip.
            return new FileContentResult(logs.Bytes, MimeTypeHelper.Get(Path.GetExtension(logs.FileName)))
            {
                FileDownloadName = logs.FileName
            };
        }
    }
}
