/*
 * Gives remote access over gRPC to server settings: importing and exporting driver configuration
 * as XML text, renaming a driver, reading a driver from text, fetching the contract description
 * and diagnostics, and restarting. Each handler maps the request fields with the injected IMapper,
 * calls ISettingsService and maps the result into the proto response. Only the import is awaited;
 * the other calls run synchronously and return completed tasks.
 */
using AutoMapper;
using Grpc.Core;
using System.Threading.Tasks;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Grpc.ProtoContracts;

namespace Lanlafen.DORSANEX.Grpc.Services
{
    /// <summary>
    /// Grpc-сервис для управления серверными настройками
    /// </summary>
    public class SettingsServiceGrpc : SettingsService.SettingsServiceBase
    {
        #region Private members

        /// <summary>
        /// Carries out every settings operation; this class only converts values and passes them
        /// through.
        /// </summary>
        private readonly ISettingsService service;

        /// <summary>
        /// Maps identifiers, strings and result objects between proto and contract types.
        /// </summary>
        private readonly IMapper mapper;

        #endregion

        #region  Constructors

        /// <summary>
        /// Инициализация <see cref="SettingsServiceGrpc"/>
        /// </summary>
        /// <param name="service"><see cref="ISettingsService"/></param>
        /// <param name="mapper"><see cref="IMapper"/></param>
        public SettingsServiceGrpc(ISettingsService service, IMapper mapper)
        {
            this.service = service;
            this.mapper = mapper;
        }

        #endregion

        #region SettingsService

        /// <inheritdoc />
        public override async Task<VoidResponse> ImportDriverSettings(SettingsServiceImportDriverSettingsRequest request, ServerCallContext context)
        {
            // This is the only awaited call, and it receives the client's CancellationToken, so a
            // cancelled call can stop the import; the Guid and the XML text are both mapped before
            // the service is called.
            await service.ImportDriverSettingsAsync(
                  mapper.Map<System.Guid>(request.DriverIdentifier), 
                  mapper.Map<string>(request.XmlDriverImport),
                  context.CancellationToken);

            // The empty VoidResponse is sent only after the import task completes; if the import
            // throws, the client receives an error instead.
            return new VoidResponse();
        }

        /// <inheritdoc />
        public override Task<SettingsServiceExportDriverResponse> ExportDriver(SettingsServiceExportDriverRequest request, ServerCallContext context)
        {
            // Export is keyed by the mapped driver Guid.
            var result = service.ExportDriver(mapper.Map<System.Guid>(request.DriverIdentifier));

            // The exported result is mapped into the NullableString message that the response
            // field expects.
            return Task.FromResult(new SettingsServiceExportDriverResponse{ Result = mapper.Map<NullableString>(result) });
        }

        /// <inheritdoc />
        public override Task<DriverServiceDriverDescriptionResponse> RenameDriver(SettingsServiceRenameDriverRequest request, ServerCallContext context)
        {
            // Rename gets a driver description back from the service, so the client receives a
            // description and not a bare acknowledgement.
            var result = service.RenameDriver(mapper.Map<System.Guid>(request.DriverIdentifier), mapper.Map<string>(request.NewName));

            // The contract description is mapped to the proto DriverDescription for the response.
            return Task.FromResult(new DriverServiceDriverDescriptionResponse { Result = mapper.Map<ProtoContracts.DriverDescription>(result) });
        }

        /// <inheritdoc />
        public override Task<SettingsServiceGetDriverByTextResponse> GetDriverByText(SettingsServiceGetDriverByTextRequest request, ServerCallContext context)
        {
            // Reads a driver configuration from the XML text alone, without any driver identifier;
            // the result is mapped to DriverConfigurationInfoOneOf.
            var result = service.GetDriverByText(mapper.Map<string>(request.XmlDriverImport));

            return Task.FromResult(new SettingsServiceGetDriverByTextResponse { Result = mapper.Map<DriverConfigurationInfoOneOf>(result) });
        }

        /// <inheritdoc />
        public override Task<SettingsServiceGetContractDescriptionResponse> GetContractDescription(SettingsServiceGetContractDescriptionRequest request, ServerCallContext context)
        {
            var result = service.GetContractDescription();

            // Takes no parameters; the description is wrapped in NullableString the same way as
            // the export result.
            return Task.FromResult(new SettingsServiceGetContractDescriptionResponse { Result = mapper.Map<NullableString>(result) });
        }

        /// <inheritdoc />
        public override Task<SettingsServiceGetDiagnosticResponse> GetDiagnostic(SettingsServiceGetDiagnosticRequest request, ServerCallContext context)
        {
            var result = service.GetDiagnostic();

            // The diagnostic object is mapped whole into the proto DiagnosticData.
            return Task.FromResult(new SettingsServiceGetDiagnosticResponse { Result = mapper.Map<ProtoContracts.DiagnosticData>(result) });
        }

        /// <inheritdoc />
        public override Task<VoidResponse> Restart(SettingsServiceRestartRequest request, ServerCallContext context)
        {
            // Restart runs synchronously, and the empty response is sent only after it returns; if
            // it throws, the client receives an error.
            service.Restart();

            return Task.FromResult(new VoidResponse());
        }
        #endregion
    }
}
