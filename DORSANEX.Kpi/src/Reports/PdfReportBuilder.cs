/*
 * Produces a report file for a task in one of two ways. It can render a web page in headless
 * Chrome and print it to PDF, or it can unpack an archive and run an external command that writes
 * the result. BuildReport picks the route by whether the template has a Script. The browser route
 * builds a URL from the task filters, waits for network idle, then waits for the page to stop
 * changing visually before printing. The script route passes the API key, host address and filters
 * through environment variables, and always deletes its working folder afterwards.
 * ChromiumIsAvailable or Download fill chromeExecutablePath, which then takes precedence over the
 * configured ChromePath when the browser is launched.
 */
using DORSANEX.Core.Microservice.Http;
using DORSANEX.Kpi.Options;
using DORSANEX.Kpi.Runtime.ErrorHandling;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PuppeteerSharp;
using System.Diagnostics;
using System.IO.Compression;
using System.Net;
using System.Text.RegularExpressions;
using Lanlafen.Aldelin.Host.DORSANEX;
#pragma warning disable SCS0018 // Path traversal: injection possible in {1} instance
#pragma warning disable S4036 // "PATH" environment variables should be used with caution
#pragma warning disable CA1416

namespace DORSANEX.Kpi.Reports;

public class PdfReportBuilder
{
    private readonly IHostApiUrlResolver hostApiUrlResolver;
    private readonly IOptionsMonitor<ReportOptions> reportOptions;
    private readonly IReportsRepository reportsRepository;
    private readonly ApplicationFolders applicationFolders;
    private readonly ILogger<PdfReportBuilder> logger;

    /// <summary>
    /// Browser executable found by ChromiumIsAvailable or fetched by Download. It stays null until
    /// one of them succeeds, and until then launches fall back to the ChromePath option.
    /// </summary>
    private string? chromeExecutablePath;

    public PdfReportBuilder(
        IHostApiUrlResolver hostApiUrlResolver,
        IOptionsMonitor<ReportOptions> reportOptions,
        IReportsRepository reportsRepository,
        ApplicationFolders applicationFolders,
        ILogger<PdfReportBuilder> logger)
    {
        this.hostApiUrlResolver = hostApiUrlResolver;
        this.reportOptions = reportOptions;
        this.reportsRepository = reportsRepository;
        this.applicationFolders = applicationFolders;
        this.logger = logger;
    }

    /// <summary>
    /// Loads the template by id and dispatches on it: a non-empty Script selects the external
    /// process route, otherwise the page is rendered in the browser. Both routes return the file
    /// bytes together with an extension.
    /// </summary>
    public async Task<(byte[] Data, string Extension)> BuildReport(
        ReportTaskOptions reportTaskOptions,
        Func<string, Task> loggerCallback,
        CancellationToken cancellationToken)
    {
        var reportTemplate = reportsRepository.GetPdf(reportTaskOptions.ReportTemplateId);

        if (!string.IsNullOrEmpty(reportTemplate.Script))
        {
            return await ExecuteAsScript(reportTaskOptions, reportTemplate, loggerCallback, cancellationToken);
        }

        return await ExecuteInBrowser(reportTaskOptions, reportTemplate, loggerCallback, cancellationToken);
    }

    private async Task<(byte[] Data, string Extension)> ExecuteInBrowser(
        ReportTaskOptions reportTaskOptions,
        PdfReportTemplate reportTemplate,
        Func<string, Task> loggerCallback,
        CancellationToken cancellationToken)
    {
        // Writes to the service log with the named template, then turns each {name} placeholder
        // into a positional one for the callback text. For example, "Going to url {url}" becomes
        // "Going to url {0}" and is filled with the first argument. A format failure, such as more
        // placeholders than arguments, sends the raw message with a prefix instead of throwing.
        async Task Log(string message, params string[] p)
        {
            logger.LogInformation(message, p);
            var i = 0;
            message = Regex.Replace(message, "\\{\\w+\\}", v => $"{{{i++}}}");

            try
            {
                message = string.Format(message, p);
            }
            catch (Exception)
            {
                message = "Error formatting message: " + message;
            }

            await loggerCallback(message);
        }

        cancellationToken.ThrowIfCancellationRequested();

        await Log("Starting headless browser");

        // The viewport fixes the page layout at 1920x1080. The executable found or downloaded
        // earlier wins over the configured path.
        var @params = new LaunchOptions
        {
            Headless = true,
            DefaultViewport = new ViewPortOptions
            {
                Height = 1080,
                Width = 1920,
            },
            ExecutablePath = chromeExecutablePath ??
                reportOptions.CurrentValue?.ChromePath
        };

        await using var browser = await Puppeteer.LaunchAsync(@params);

        await Log("Opening new page");
        await using var page = await browser.NewPageAsync();

        cancellationToken.ThrowIfCancellationRequested();

        // Every request the page makes carries the task's API key in the apiToken header.
        await page.SetExtraHttpHeadersAsync(new Dictionary<string, string>() { { "apiToken", reportTaskOptions.ApiKey } });

        var url = BuildReportUrl(reportTaskOptions, reportTemplate);
        await Log("Going to url {url}", url);
        await page.GoToAsync(url);

        await Log("Waiting for idle network");
        await WaitForNetworkIdle(page, cancellationToken);

        await Log("Waiting for rendering");
        await WaitForRendering(page, cancellationToken);

        await Log("Downloading rendered PDF page");

        // Prints in landscape at half scale, with no header or footer.
        var data = await page.PdfDataAsync(new()
        {
            DisplayHeaderFooter = false,
            Landscape = true,
            Scale = (decimal)0.5,
        });

        page.CloseAsync();

        // The extension is returned without a leading dot here.
        return (Data: data, Extension: "pdf");
    }

    /// <summary>
    /// Turns the task's Filters JSON into the page URL. Auto-update settings are dropped, a false
    /// stateTypes or equipmentStateTypes becomes an empty array, and the result is appended
    /// URL-encoded as the single options query parameter after the API base and template Path. For
    /// example, {"stateTypes":false,"enableAutoUpdate":true} becomes options={"stateTypes":[]},
    /// encoded.
    /// </summary>
    private string BuildReportUrl(ReportTaskOptions reportTaskOptions, PdfReportTemplate reportTemplate)
    {
        // Only a literal false is replaced; true, arrays and a missing property are left as they
        // are.
        void ReplaceBooleanByEmptyArray(JObject o, string propName)
        {
            var token = o[propName];
            if (token != null &&
                token.Type == JTokenType.Boolean &&
                !((bool)token))
            {
                o[propName] = new JArray();
            }
        }

        var apiUrl = hostApiUrlResolver.Resolve();
        var filters = JsonConvert.DeserializeObject<JObject>(reportTaskOptions.Filters)!;
        filters.Remove("enableAutoUpdate");
        filters.Remove("autoUpdatePeriod");

        ReplaceBooleanByEmptyArray(filters, "stateTypes");
        ReplaceBooleanByEmptyArray(filters, "equipmentStateTypes");

        // Trailing slashes are trimmed from the base, so Path supplies its own leading slash.
        // AddQueryString on an empty base yields just "?options=...".
        var url = apiUrl.TrimEnd('/') +
            reportTemplate.Path +
            QueryHelpers.AddQueryString(
                "",
                "options",
                JsonConvert.SerializeObject(filters));

        return url;
    }

    /// <summary>
    /// Loops until the page has been quiet for 2 seconds. Each attempt gives up after 4 seconds and
    /// retries, so only cancellation or a non-timeout error ends the wait without idle being
    /// reached.
    /// </summary>
    private async Task WaitForNetworkIdle(IPage page, CancellationToken cancellationToken)
    {
        bool isReady = false;
        while (isReady == false)
        {
            cancellationToken.ThrowIfCancellationRequested();

            try
            {
                await page.WaitForNetworkIdleAsync(new()
                {
                    Timeout = 4000,
                    IdleTime = 2000,
                });

                await DumpScreenshot(page);

                isReady = true;
            }
            catch (TimeoutException)
            {
                // retry
            }
        }
    }

    /// <summary>
    /// Saves a PNG under a fresh GUID name in the screenshots folder, only when
    /// DumpBrowserScreenshots is on. A passed screenshot is reused, otherwise a new one is taken.
    /// Any failure is logged and swallowed, so saving diagnostics never aborts a report.
    /// </summary>
    private async Task DumpScreenshot(IPage page, byte[]? screenshot = null)
    {
        if (this.reportOptions.CurrentValue.DumpBrowserScreenshots)
        {
            try
            {
                var path = this.applicationFolders.ReportsScreenshotsFolder;
                Directory.CreateDirectory(path);
                path = Path.Combine(path, Guid.NewGuid().ToString() + ".png");

                screenshot ??= await page.ScreenshotDataAsync();
                await File.WriteAllBytesAsync(path, screenshot);
            }
            catch (Exception ex)
            {
                this.logger.LogError(ex, "Error saving screenshot");
            }
        }
    }

    /// <summary>
    /// After a 5-second pause and hiding the navbar and floating toolbar, screenshots the page
    /// every 2 seconds until five consecutive shots match the previous one byte for byte.
    /// </summary>
    private async Task WaitForRendering(IPage page, CancellationToken cancellationToken)
    {
        await Task.Delay(5000, cancellationToken); // Wait before starting screenshotting
        await page.AddStyleTagAsync(new AddTagOptions
        {
            Content = @".dorsanex-navbar {display: none} .dorsanex-analytics-toolbar_float-right {display: none }",
        });

        // Any difference resets the count, so at least six identical screenshots in a row are
        // needed. With no changes at all, that is 5 s plus 6 × 2 s, or 17 s minimum.
        int equalScreenshots = 0;
        byte[]? prevScreenshot = null;

        while (equalScreenshots < 5)
        {
            var screenshot = await page.ScreenshotDataAsync();
            await DumpScreenshot(page, screenshot);

            if (prevScreenshot != null &&
                prevScreenshot.SequenceEqual(screenshot))
            {
                equalScreenshots++;
            }
            else
            {
                equalScreenshots = 0;
            }

            prevScreenshot = screenshot;

            await Task.Delay(2000, cancellationToken);
            cancellationToken.ThrowIfCancellationRequested();
        }
    }

    /// <summary>
    /// Runs the template as an external command in a fresh temporary folder holding the unpacked
    /// archive, and returns the file the command leaves at PathToResult.
    /// </summary>
    private async Task<(byte[] Data, string Extension)> ExecuteAsScript(
        ReportTaskOptions reportTaskOptions,
        PdfReportTemplate reportTemplate,
        Func<string, Task> loggerCallback,
        CancellationToken cancellationToken)
    {
        // Unlike the browser route, the message reaches the callback unformatted.
        async Task Log(string message, params string[] p)
        {
            logger.LogInformation(message, p);
            await loggerCallback(message);
        }

        var workingDirectory = applicationFolders.CreateTemporaryFolder();
        await Log("Creating temporary directory: " + workingDirectory);

        Directory.CreateDirectory(workingDirectory);

        try
        {
            // Path may contain environment variables and must point at a zip archive.
            var archivePath = Environment.ExpandEnvironmentVariables(reportTemplate.Path);
            await Log("Extracting archive from " + archivePath);

            var archiveStream = new MemoryStream(File.ReadAllBytes(archivePath));
            var archive = new ZipArchive(archiveStream);
            archive.ExtractToDirectory(workingDirectory);

            // Splits at the first space only: "python run.py --x" gives executable "python" and
            // arguments "run.py --x". Without a space, the arguments are null.
            var processData = Environment.ExpandEnvironmentVariables(reportTemplate.Script).Split(" ", 2);
            var processInfo = new ProcessStartInfo(processData[0], processData.ElementAtOrDefault(1))
            {
                WorkingDirectory = workingDirectory,
                CreateNoWindow = true,
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
            };

            // The child process gets the API key, the host API address and the raw filter JSON
            // through these variables.
            processInfo.EnvironmentVariables.Add("HOST_API_KEY", reportTaskOptions.ApiKey);
            processInfo.EnvironmentVariables.Add("HOST_ADDRESS", hostApiUrlResolver.Resolve());
            processInfo.EnvironmentVariables.Add("REPORT_FILTERS", reportTaskOptions.Filters);

            await Log("Starting process " + reportTemplate.Script);
            var process = Process.Start(processInfo);

            if (process == null)
                throw new Exception("Could not start process " + reportTemplate.Script);

            // Output and error lines are forwarded to the task log with ANSI codes removed. A null
            // Data, which marks the end of a stream, is passed on as null.
            process.OutputDataReceived += (sender, e) => loggerCallback(StripAnsi(e.Data));
            process.ErrorDataReceived += (sender, e) => loggerCallback(StripAnsi(e.Data));

            process.BeginOutputReadLine();
            process.BeginErrorReadLine();

            // Cancellation kills the whole process tree, so processes started by the script end
            // with it.
            cancellationToken.Register(async () =>
            {
                await Log("Killing process");
                process.Kill(entireProcessTree: true);
            });

            // Throws on cancellation. A non-zero exit code is only logged and does not stop the
            // result from being read.
            await process.WaitForExitAsync(cancellationToken);
            await Log("Process exited with code " + process.ExitCode.ToString());

            cancellationToken.ThrowIfCancellationRequested();

            // PathToResult is resolved relative to the working folder and must be set. The
            // returned extension keeps its dot, e.g. ".xlsx".
            var pathToResult = Path.Combine(workingDirectory, Environment.ExpandEnvironmentVariables(reportTemplate.PathToResult));
            await Log("Getting result from " + pathToResult);

            var data = File.ReadAllBytes(pathToResult);

            return (Data: data, Extension: Path.GetExtension(pathToResult));
        }
        finally
        {
            await Log("Deleting working directory");
            // Deletion runs under a retry policy built with times: 5. Each caught exception is
            // logged and followed by a blocking 5-second sleep.
            var policy = Retry<bool>
                .On<Exception>(
                    times: 5,
                    onExceptionCallback: (e, i) =>
                    {
                        Log($"Error deleting directory {workingDirectory}: {e.Message}. Retry #{i}").Wait();
                        Thread.Sleep(5_000);
                    })
                .Build();

            await policy.ExecuteAsync(() =>
            {
                Directory.Delete(workingDirectory, recursive: true);
                return true;
            });
        }
    }

    /// <summary>
    /// Removes sequences running from ESC up to the next 'm', e.g. "\x1B[32mOK\x1B[0m" becomes
    /// "OK". Null passes through as null.
    /// </summary>
    static string? StripAnsi(string? line) => line == null ?
        null :
        Regex.Replace(line, "\x1B[^m]*m", string.Empty);

    /// <summary>
    /// Downloads chromium using PuppeteerSharp.
    /// </summary>
    public async Task Download(string chromePath, ILogger logger)
    {
        logger.LogInformation("Trying to download browser to {path}", chromePath);
        try
        {
            // Errors are only logged, so chromeExecutablePath keeps its previous value if the
            // fetch fails.
            var fetcher = Puppeteer.CreateBrowserFetcher(new()
            {
                Path = chromePath,
            });

            var revisionInfo = await fetcher.DownloadAsync();
            this.chromeExecutablePath = revisionInfo.GetExecutablePath();

            logger.LogInformation("Browser downloaded to {path}", chromeExecutablePath);
        }
        catch (Exception ex)
        {
            logger.LogError("Error downloading browser: " + ex.Message, ex);
        }
    }

    /// <summary>
    /// Resolves which browser to use. With no ChromePath configured, the browser is unavailable.
    /// With Download set, the browser is fetched into ChromePath and true is returned even if the
    /// fetch failed, since Download swallows its errors. Otherwise ChromePath is searched for
    /// chrome.exe and the first hit is stored.
    /// </summary>
    public async Task<bool> ChromiumIsAvailable()
    {
        if (reportOptions.CurrentValue?.ChromePath == null)
        {
            return false;
        }

        try
        {
            var chromeSearchPath = reportOptions.CurrentValue.ChromePath;

            if (reportOptions.CurrentValue?.Download ?? false)
            {
                await this.Download(chromeSearchPath, this.logger);
                return true;
            }

            // Searches ChromePath itself and up to three folder levels below it.
            var foundPaths = TryFindFile(chromeSearchPath, "chrome.exe", 3);
            if (!foundPaths.Any())
            {
                return false;
            }

            this.chromeExecutablePath = foundPaths.First();

            if (foundPaths.Length > 1)
            {
                this.logger.LogWarning(
                    "More than one chrome instance is found in {ChromeSearchPath}. Used: {ChromePath}",
                    chromeSearchPath,
                    this.chromeExecutablePath);
            }

            return true;
        }
        catch (Exception ex)
        {
            this.logger.LogError(ex, "Error while searching for chrome instance: {Message}", ex.Message);
            return false;
        }
    }

    /// <summary>
    /// Returns the matches at this level if there are any, and only otherwise descends while depth
    /// is above zero, so depth 3 reaches the root plus three nested levels. A missing or unreadable
    /// folder gives an empty result for that branch instead of an error.
    /// </summary>
    private string[] TryFindFile(string root, string pattern, int depth)
    {
        try
        {
            var files = Directory.GetFiles(root, pattern);
            if (files.Any())
            {
                return files;
            }

            if (depth > 0)
            {
                return Directory.GetDirectories(root)
                    .SelectMany(d =>
                    {
                        return this.TryFindFile(d, pattern, depth - 1);
                    })
                    .ToArray();
            }
        }
        catch (Exception)
        {
        }

        return [];
    }
}
