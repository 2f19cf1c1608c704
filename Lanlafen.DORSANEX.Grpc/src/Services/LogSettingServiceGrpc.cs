/*
 * Exposes logging control over gRPC: it reads and changes the log level for the server, one driver
 * or one transport, lists log files and returns zipped logs. Every handler follows the same path.
 * Proto identifiers and levels are converted by the injected IMapper, and the work goes
 * synchronously to ILogLevelFilter for levels or to ILoggerManager for files and archives. The
 * result is then mapped back and wrapped with Task.FromResult. No state is kept between calls
 * beyond the three injected collaborators, and the request is read only for identifiers, levels or
 * a file name.
 */
using Google.Protobuf.WellKnownTypes;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Grpc.Core;
using Lanlafen.DORSANEX.Common;
using Lanlafen.DORSANEX.Grpc.ProtoContracts;

namespace Lanlafen.DORSANEX.Grpc.Services
{
    /// <summary>
    /// Grpc-сервис для работы с параметрами логирования
    /// </summary>
    public class LogSettingServiceGrpc : LogSettingsService.LogSettingsServiceBase
    {
        #region Private members

        /// <summary>
        /// Source of log file lists and zip archives; only the list and zip handlers use it.
        /// </summary>
        private readonly ILoggerManager loggerManager;
        /// <summary>
        /// Holds and changes the current log levels; only the Get and Set level handlers use it.
        /// </summary>
        private readonly ILogLevelFilter logLevelFilter;
        /// <summary>
        /// Converts in both directions: proto identifiers to Guid, LogLevelEnum to and from
        /// Contracts.LogLevel, and archive results to DataTransferResponse.
        /// </summary>
        private readonly IMapper mapper;

        #endregion

        #region  Constructors

        /// <summary>
        /// Инициализация <see cref="LogSettingServiceGrpc"/>
        /// </summary>
        /// <param name="loggerManager"><see cref="ILoggerManager"/></param>
        /// <param name="mapper"><see cref="IMapper"/></param>
        public LogSettingServiceGrpc(ILoggerManager loggerManager, ILogLevelFilter logLevelFilter,IMapper mapper)
        {
            // The dependencies are stored as given and not checked here, so a missing one shows up
            // only when a handler first uses it.
            this.loggerManager = loggerManager;
            this.logLevelFilter = logLevelFilter;
            this.mapper = mapper;
        }

        #endregion

        #region LogSettingsService

        ///<inheritdoc/>
        public override Task<GetLogLevelResponse> GetServerLogLevel(GetServerLogLevelRequest request, ServerCallContext context)
        {
            // The filter's current server level is translated into the proto LogLevelEnum; no
            // field of the request is read.
            return Task.FromResult(new GetLogLevelResponse {LogLevel = mapper.Map<LogLevelEnum>(logLevelFilter.GetServerLogLevel())});
        }

        /// <inheritdoc />
        public override Task<GetLogLevelResponse> GetDriverLogLevel(GetDriverLogLevelRequest request, ServerCallContext context)
        {
            // The proto identifier is mapped to a Guid before the filter is asked, because the
            // filter takes a Guid; if this mapping throws, the exception ends the call and the
            // client receives an error status.
            var driverIdentifier = mapper.Map<System.Guid>(request.DriverIdentifier);

            // The same response type as the server and transport queries, so a client reads all
            // three level answers the same way.
            return Task.FromResult(new GetLogLevelResponse
                                       {
                                           LogLevel = mapper.Map<LogLevelEnum>(logLevelFilter.GetDriverLogLevel(driverIdentifier))
                                       });
        }

        /// <inheritdoc />
        public override Task<GetLogLevelResponse> GetTransportLogLevel(GetTransportLogLevelRequest request, ServerCallContext context)
        {
            // Same path as the driver query, keyed by the transport's Guid instead.
            var transportIdentifier = mapper.Map<System.Guid>(request.TransportIdentifier);

            return Task.FromResult(new GetLogLevelResponse
                                       {
                                           LogLevel = mapper.Map<LogLevelEnum>(logLevelFilter.GetTransportLogLevel(transportIdentifier))
                                       });
        }

        ///<inheritdoc/>
        public override Task<SetLogLevelResponse> SetServerLogLevel(SetServerLogLevelRequest request, ServerCallContext context)
        {
            // The proto enum is mapped to Contracts.LogLevel before the filter sees it; the
            // response is empty, so success is signalled only by the call finishing without an
            // error.
            logLevelFilter.SetServerLogLevel(mapper.Map<Contracts.LogLevel>(request.LogLevel));

            return Task.FromResult(new SetLogLevelResponse());
        }

        /// <inheritdoc />
        public override Task<SetLogLevelResponse> SetDriverLogLevel(SetDriverLogLevelRequest request, ServerCallContext context)
        {
            var driverIdentifier = mapper.Map<System.Guid>(request.DriverIdentifier);

            // Both the identifier and the level are mapped before the filter is called, so a value
            // that fails to map ends the call without changing any level.
            var logLevel = mapper.Map<Contracts.LogLevel>(request.LogLevel);

            logLevelFilter.SetDriverLogLevel(driverIdentifier, logLevel);

            // Empty response: completing without an error is the only confirmation the client
            // receives.
            return Task.FromResult(new SetLogLevelResponse());
        }

        /// <inheritdoc />
        public override Task<SetLogLevelResponse> SetTransportLogLevel(SetTransportLogLevelRequest request, ServerCallContext context)
        {
            var transportIdentifier = mapper.Map<System.Guid>(request.TransportIdentifier);

            // As in SetDriverLogLevel, both values are mapped first, so a failure in either leaves
            // the transport's level untouched.
            var logLevel = mapper.Map<Contracts.LogLevel>(request.LogLevel);

            logLevelFilter.SetTransportLogLevel(transportIdentifier, logLevel);

            return Task.FromResult(new SetLogLevelResponse());
        }

        /// <summary>
        /// Map Contracts.LogFile to LogListItem
        /// </summary>
        /// <param name="logFile">logFile</param>
        /// <returns>LogListItem</returns>
        private LogListItem Map(Contracts.LogFile logFile)
        {
            // The file name is copied unchanged and ModifiedDate becomes a protobuf Timestamp,
            // which holds UTC; for example 10:00 at +03:00 is sent as 07:00Z.
            return new LogListItem
                       {
                           FileName = logFile.FileName,
                           ModifiedDate = Timestamp.FromDateTimeOffset(logFile.ModifiedDate)
                       };
        }

        /// <summary>
        /// No asynchronous work happens here: the response is built at once and wrapped in a
        /// completed task, giving the three list handlers one shared mapping path.
        /// </summary>
        private Task<GetLogListResponse> MapAsync(Contracts.LogFile[] logFiles)
        {
            // The collection initializer adds every mapped item to the repeated Files field, which
            // enumerates the Select right away; an empty array gives an empty list, and a null
            // array makes Select throw ArgumentNullException.
            return Task.FromResult(new GetLogListResponse
                                       {
                                           Files =
                                           {
                                               logFiles.Select(x => Map(x))
                                           }
                                       });
        }

        /// <summary>
        /// Получить список серверных лог файлов
        /// </summary>
        /// <param name="request">запрос</param>
        /// <param name="context">контекст</param>
        /// <returns>ответ</returns>
        public override Task<GetLogListResponse> GetServerLogList(GetServerLogListRequest request, ServerCallContext context)
        {
            // The server list needs no identifier; the array is handed straight to the shared
            // mapping.
            var serverLogList = loggerManager.GetServerLogList();

            return MapAsync(serverLogList);
        }

        /// <summary>
        /// Получить список драйверных лог файлов
        /// </summary>
        /// <param name="request">запрос</param>
        /// <param name="context">контекст</param>
        /// <returns>ответ</returns>
        public override Task<GetLogListResponse> GetDriverLogList(GetDriverLogListRequest request, ServerCallContext context)
        {
            // Driver files are looked up by Guid, so the proto identifier is mapped first.
            var driverIdentifier = mapper.Map<System.Guid>(request.DriverIdentifier);

            var driverLogList = loggerManager.GetDriverLogList(driverIdentifier);

            return MapAsync(driverLogList);
        }

        /// <summary>
        /// Получить список транспортных лог файлов
        /// </summary>
        /// <param name="request">запрос</param>
        /// <param name="context">контекст</param>
        /// <returns>ответ</returns>
        public override Task<GetLogListResponse> GetTransportLogList(GetTransportLogListRequest request, ServerCallContext context)
        {
            // Transport files are looked up the same way, by the mapped Guid.
            var transportIdentifier = mapper.Map<System.Guid>(request.TransportIdentifier);

            var transportLogList = loggerManager.GetTransportLogList(transportIdentifier);

            return MapAsync(transportLogList);
        }

        /// <inheritdoc />
        public override Task<DataTransferResponse> GetServerZipLogs(GetServerZipLogsRequest request, ServerCallContext context)
        {
            // The archive object from the logger manager is turned into a DataTransferResponse as
            // a whole by the mapper; this handler adds nothing to it.
            var result = loggerManager.GetServerZipLogs();

            return Task.FromResult(mapper.Map<DataTransferResponse>(result));
        }

        /// <inheritdoc />
        public override Task<DataTransferResponse> GetDriverZipLogs(GetDriverZipLogsRequest request, ServerCallContext context)
        {
            // The driver identifier is mapped to a Guid before the archive is requested.
            var driverIdentifier = mapper.Map<System.Guid>(request.DriverIdentifier);

            var result = loggerManager.GetDriverZipLogs(driverIdentifier);

            return Task.FromResult(mapper.Map<DataTransferResponse>(result));
        }

        /// <inheritdoc />
        public override Task<DataTransferResponse> GetTransportZipLogs(GetTransportZipLogsRequest request, ServerCallContext context)
        {
            // The transport identifier is mapped to a Guid before the archive is requested.
            var transportIdentifier = mapper.Map<System.Guid>(request.TransportIdentifier);

            var result = loggerManager.GetTransportZipLogs(transportIdentifier);

            return Task.FromResult(mapper.Map<DataTransferResponse>(result));
        }

        /// <inheritdoc />
        public override Task<DataTransferResponse> GetFileZipLog(GetFileZipLogRequest request, ServerCallContext context)
        {
            // The file name is passed on as received, with no check in this method; which names
            // are accepted is up to the logger manager.
            var result = loggerManager.GetFileZipLog(request.FileName);

            return Task.FromResult(mapper.Map<DataTransferResponse>(result));
        }

        /// <inheritdoc />
        public override Task<DataTransferResponse> GetAllZipLog(GetAllZipLogRequest request, ServerCallContext context)
        {
            // Takes no parameters; the whole archive comes from the logger manager and goes
            // through the same mapping as the other zip calls.
            var result = loggerManager.GetAllZipLog();

            return Task.FromResult(mapper.Map<DataTransferResponse>(result));
        }

        #endregion
    }
}
