/*
 * Handles driver and log settings imports for DORSANEX servers, plus two small lookups for the
 * client. Each import first resolves a server endpoint from its numeric id. It then builds the
 * configuration text with the static GetDriverConfiguration helpers: an uploaded file (rendered
 * first if it is a template) or a named knowledge base entry. Finally it hands that text to the
 * settings REST client, the equipment service or the event log service. An uploaded file is read
 * from the request only when the configuration type is Downloaded, and only once per request.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.Localization;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Carries two separate switches, one for log settings and one for driver settings, that can be
    /// set independently.
    /// </summary>
    public sealed class DriverAndLogSettingsStatus
    {
        public bool EnableLogSettings { get; set; }

        public bool EnableDriverSettings { get; set; }
    }

    /// <summary>
    /// DORSANEX контроллер.
    /// </summary>
    [Authorize]
    [Route("api/[controller]")]
    public class DORSANEXController : Controller
    {
        /// <summary>
        /// All six dependencies are stored by the constructor and only read afterwards, so the
        /// instance shares no mutable state between calls.
        /// </summary>
        private readonly IEquipmentService equipmentService;
        private readonly EquipmentModuleService equipmentModuleService;
        private readonly ILocalizationService<LocalizationResources> localizer;
        private readonly IEventLogService eventLogService;
        private readonly IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient;
        private readonly IDorsanexServerEndpointProvider dorsanexServerEndpointProvider;

        /// <summary>
        /// Создает новый экземпляр <see cref="DORSANEXController"/>.
        /// </summary>
        /// <param name="equipmentService">Сервер оборудования DORSANEX.</param>
        /// <param name="equipmentModuleService">Сервер модулей сбора оборудования DORSANEX.</param>
        /// <param name="localizer">Локализатор.</param>
        /// <param name="eventLogService">Сервер логгирования DORSANEX.</param>
        /// <param name="dorsanexServerSettingsRestClient">REST-клиент серверов DORSANEX.</param>
        /// <param name="dorsanexServerEndpointProvider">Провайдер эндпоинтов DORSANEX.</param>
        public DORSANEXController(
            IEquipmentService equipmentService,
            EquipmentModuleService equipmentModuleService,
            ILocalizationService<LocalizationResources> localizer,
            IEventLogService eventLogService,
            IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient,
            IDorsanexServerEndpointProvider dorsanexServerEndpointProvider)
        {
            this.equipmentService = equipmentService;
            this.equipmentModuleService = equipmentModuleService;
            this.localizer = localizer;
            this.eventLogService = eventLogService;
            this.dorsanexServerSettingsRestClient = dorsanexServerSettingsRestClient;
            this.dorsanexServerEndpointProvider = dorsanexServerEndpointProvider;
        }

        /// <summary>
        /// Получает содержимое файла настроек драйвера.
        /// </summary>
        /// <param name="targetDriverConfiguration">Конфигурация целевого драйвера.</param>
        /// <param name="driverInfo">Драйвер, для которого запрашивается настройка.</param>
        /// <param name="driverConfigurationType">Тип загружаемого файла конфигурации драйвера.</param>
        /// <param name="driverKnowledgeBaseName">Имя базы знаний драйвера, откуда брать файл конфигурации по умолчанию.</param>
        /// <param name="uploadedFile">Загруженный файл конфигурации драйвера.</param>
        /// <param name="fileType">Тип файла конфигурации драйвера.</param>
        /// <returns>Содержимое файла настроек драйвера.</returns>
        public static async Task<string> GetDriverConfiguration(DriverConfigurationInfo targetDriverConfiguration, DriverInfo driverInfo, DriverConfigurationType driverConfigurationType, string driverKnowledgeBaseName, ControllerUtils.UploadedFile uploadedFile, DriverKnowledgeBaseType fileType = DriverKnowledgeBaseType.Undefined)
        {
            // The result starts empty, so a type other than Downloaded or Existing, or a
            // Downloaded request with no file, yields "" and never null.
            var driverConfiguration = string.Empty;
            if (driverConfigurationType == DriverConfigurationType.Downloaded)
            {
                // Without an uploaded file the Downloaded branch leaves the result empty instead
                // of failing here.
                if (uploadedFile != null)
                {
                    driverConfiguration = uploadedFile.Data;
                    var fileName = uploadedFile.Name;
                    // A file is treated as a template when the caller says so or when its
                    // extension is ".tt" in any letter case; for example "driver.TT" lowers to
                    // ".tt" and matches.
                    if (fileType == DriverKnowledgeBaseType.ConfigurationTemplate || Path.GetExtension(fileName).ToLower() == ".tt")
                    {
                        // The raw uploaded text replaces itself with the rendered output, using
                        // the target configuration and driver info and an empty list of extra
                        // key/value pairs.
                        driverConfiguration = await DriverKnowledgeBaseService.GetConfigurationFromTemplateAsync(driverConfiguration, targetDriverConfiguration, driverInfo, System.Array.Empty<KeyValuePair<string, string>>());
                    }
                }
            }
            else if (driverConfigurationType == DriverConfigurationType.Existing)
            {
                // For Existing, the uploaded file and fileType are not consulted; the text comes
                // from the named knowledge base entry for this configuration and driver.
                driverConfiguration = await DriverKnowledgeBaseService.GetConfigurationAsync(driverKnowledgeBaseName, targetDriverConfiguration, driverInfo);
            }

            return driverConfiguration;
        }

        /// <summary>
        /// Fetches the target configuration and driver info from the remote server by driver
        /// identifier, then delegates to the overload above. The token covers only the two remote
        /// fetches, because the inner helper takes none.
        /// </summary>
        public static async Task<string> GetDriverConfiguration(
            IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient, DorsanexServerEndpoint endpoint,
            System.Guid driverIdentifier, DriverConfigurationType driverConfigurationType,
            string driverKnowledgeBaseName, ControllerUtils.UploadedFile uploadedFile,
            DriverKnowledgeBaseType fileType = DriverKnowledgeBaseType.Undefined, CancellationToken cancellationToken = default)
        {
            // The two remote calls run one after the other, so the first must complete before
            // driver info is requested.
            var targetDriverConfiguration = await dorsanexServerSettingsRestClient.GetDriverConfigurationAsync(endpoint, driverIdentifier, cancellationToken);
            var driverInfo = await dorsanexServerSettingsRestClient.GetDriverInfoAsync(endpoint, driverIdentifier, cancellationToken);
            var result = await GetDriverConfiguration(targetDriverConfiguration, driverInfo, driverConfigurationType,
                driverKnowledgeBaseName,
                uploadedFile,
                fileType);
            return result;
        }

        /// <summary>
        /// Импортировать драйвер.
        /// </summary>
        /// <returns>Имя драйвера.</returns>
        [Route("importDriverSettings/{serverId}/{driverIdentifier}/{driverConfigurationType}/{fileType}/{driverKnowledgeBaseName}")]
        [Demand(DORSANEXPermission.ManageDrivers)]
        [HttpPost]
        public async Task<string[]> ImportDriverSettings(long serverId, System.Guid driverIdentifier,
            DriverConfigurationType driverConfigurationType, DriverKnowledgeBaseType fileType,
            string driverKnowledgeBaseName, CancellationToken cancellationToken)
        {
            // The endpoint is resolved once and reused for the two reads and the final import, so
            // all three calls go to the same server.
            var endpoint = dorsanexServerEndpointProvider.GetById(serverId);
            var targetDriverConfiguration = await dorsanexServerSettingsRestClient.GetDriverConfigurationAsync(endpoint, driverIdentifier, cancellationToken);

            var driverInfo = await dorsanexServerSettingsRestClient.GetDriverInfoAsync(endpoint, driverIdentifier, cancellationToken);

            // The request body is only parsed for Downloaded; other types never read the uploaded
            // file.
            var uploadedFile = driverConfigurationType == DriverConfigurationType.Downloaded ? await ControllerUtils.GetUploadedFileAsync(Request) : null;
            var driverConfiguration = await GetDriverConfiguration(targetDriverConfiguration, driverInfo, driverConfigurationType,
                driverKnowledgeBaseName,
                uploadedFile,
                fileType);

            // The import is addressed by the identifier returned in the fetched configuration
            // rather than by the route value directly.
            await dorsanexServerSettingsRestClient.ImportDriverSettingsAsync(endpoint, targetDriverConfiguration.Identifier, driverConfiguration, cancellationToken);

            // The status is set to 201 on the response before the value is returned, so the action
            // reports creation instead of the default 200.
            Response.StatusCode = 201;

            // The caller receives a two-element array whose first item is the driver name and
            // whose second item is always null.
            return [targetDriverConfiguration.Name, null];
        }

        /// <summary>
        /// Импорт журнала драйвера.
        /// </summary>
        /// <returns>Имя и дата создания журнала.</returns>
        [Route("importLogSettings")]
        [Demand(DORSANEXPermission.ManageDrivers)]
        [HttpPost]
        public async Task<string> ImportLogSettings()
        {
            // Expects a form post with a "data" field holding JSON for ImportLogSettingsModel; the
            // configuration type inside that JSON decides whether a file is read next.
            var data = JsonConvert.DeserializeObject<ImportLogSettingsModel>((string)Request.Form["data"]);
            var uploadedFile = data.DriverConfigurationType == DriverConfigurationType.Downloaded ? await ControllerUtils.GetUploadedFileAsync(Request) : null;
            // The equipment service receives the parsed model and the optional file unchanged.
            return await equipmentService.ImportLogSettingsAsync(data, uploadedFile);
        }

        /// <summary>
        /// Импорт журнала модуля сбора данных.
        /// </summary>
        /// <exception cref="Aldelin.Host.Base.InvalidOperationBusinessException">Не удается импортировать настройки журнала сбора данных. Файл настроек не найден.</exception>
        [Route("ImportModuleLogSettings/{serverId}/{driverIdentifier}/{driverConfigurationType}/{fileType}/{driverKnowledgeBaseName}/{moduleName}/{equipmentId}/{moduleId}")]
        [Demand(DORSANEXPermission.ManageDrivers)]
        [HttpPost]
        public async Task ImportModuleLogSettings(long serverId, System.Guid driverIdentifier,
            DriverConfigurationType driverConfigurationType, DriverKnowledgeBaseType fileType,
            string driverKnowledgeBaseName, string moduleName, long equipmentId, long moduleId)
        {
            // The upload is read before the endpoint lookup, and only for Downloaded, mirroring
            // ImportDriverSettings.
            var uploadedFile = driverConfigurationType == DriverConfigurationType.Downloaded ? await ControllerUtils.GetUploadedFileAsync(Request) : null;
            var endpoint = dorsanexServerEndpointProvider.GetById(serverId);
            // Uses the overload that fetches configuration and driver info itself, with the
            // default cancellation token.
            var driverConfiguration =
                await GetDriverConfiguration(dorsanexServerSettingsRestClient, endpoint, driverIdentifier, driverConfigurationType,
                    driverKnowledgeBaseName,
                    uploadedFile,
                    fileType);
            // The helper returns an empty string rather than null, so an empty configuration is
            // treated as not found.
            if (string.IsNullOrEmpty(driverConfiguration))
                throw new InvalidOperationBusinessException(localizer.Translate("cantImportLoggingOptionsOptionsFileNotFound"));
            // A moduleId of 0 means no module exists yet; one is created from the route values and
            // its new Id replaces moduleId.
            if (moduleId == 0)
            {
                var module = new EquipmentModuleModel
                {
                    ServerId = serverId,
                    EquipmentId = equipmentId,
                    Name = moduleName,
                    DriverIdentifier = driverIdentifier
                };
                var createdModule = equipmentModuleService.Create(module);
                moduleId = createdModule.Id;
            }
            // The third argument is evaluated after the possible replacement above, so for a newly
            // created module it reflects the created Id, not the 0 from the route.
            eventLogService.Update(moduleId, driverConfiguration, moduleId != 0);
        }

        /// <summary>
        /// Returns the knowledge base entry names available for the device id derived from the
        /// posted configuration info.
        /// </summary>
        [HttpPost("getDriverKnowledgeBaseNames")]
        public string[] GetDriverKnowledgeBaseNames([FromBody] DriverConfigurationInfo driverConfigurationInfo)
        {
            return DriverKnowledgeBaseService.GetDriverKnowledgeBaseResourceNames(DeviceIdManager.GetDeviceId(driverConfigurationInfo));
        }

        /// <summary>
        /// Reads the indicator storage type from the bound host options on every request, so it
        /// reports whatever the options currently hold.
        /// </summary>
        [HttpGet("getIndicatorStorageType")]
        public IndicatorStorageType GetIndicatorStorageType([FromServices] IOptions<DorsanexHostOptions> dorsanexHostOptions)
        {
            return dorsanexHostOptions.Value.IndicatorStorage.Type;
        }
    }
}
