using System;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Serilog;
using Lanlafen.DORSANEX.Contracts;
using DORSANEX.Core.Logging;

namespace DORSANEX.Core.Microservice.Logging
{
    public static class SerilogApplicationBuilderExtensions
    {
        private static string baseFolder;

        private static string logFileName;

        /// <summary>
        /// Блок-метод, ответственный за конфигурации для системы логирования приложения.
        /// </summary>
        /// <remarks>
        /// Оптимизирует процесс записи логов с использованием настроек на основе окружения приложения и параметр файла конфигурации.
        /// Обеспечивает разные стратегии ведения логов в зависимости от того, работает ли приложение в режиме разработки или в версиях для продакшена.
        /// </remarks>
        private static void Configure(HostBuilderContext builder, IServiceProvider provider,
            LoggerConfiguration config)
        {
            const string outputTemplate =
                "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] [{SourceContext}] {Message:lj}{NewLine}{Exception}";

            // Example: baseFolder "Svc" and logFileName "api" give
            // CommonApplicationData/X-tensive/Svc/Logging/api_.log; daily rolling adds the date
            // before the extension.
            var loggingFolder = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                @"X-tensive", baseFolder, "Logging",
                logFileName + "_.log");

            // Options are resolved from the provider, so the LogRetention section bound in
            // AddSerilog applies.
            var logRetentionOptions = provider.GetRequiredService<IOptions<LogRetentionOptions>>().Value;
            // Configuration-defined sinks come first; the file sink is always added on top of
            // them.
            config.ReadFrom.Configuration(builder.Configuration)
                .WriteTo
                .File(loggingFolder,
                    outputTemplate: outputTemplate,
                    fileSizeLimitBytes: logRetentionOptions.FileSizeLimitBytes,
                    rollingInterval: RollingInterval.Day,
                    rollOnFileSizeLimit: true,
                    retainedFileCountLimit: logRetentionOptions.RetainedFileCountLimit,
                    retainedFileTimeLimit: logRetentionOptions.RetainedFileTimeLimitDays.HasValue
                        ? TimeSpan.FromDays(logRetentionOptions.RetainedFileTimeLimitDays.Value)
                        : null);
            // OpenTelemetry export is added only in Development.
            if (builder.HostingEnvironment.IsDevelopment())
            {
                config.WriteTo.OpenTelemetry(op =>
                {
                    op.Endpoint = builder.Configuration["OTEL_EXPORTER_OTLP_ENDPOINT"];
                    var headers = builder.Configuration["OTEL_EXPORTER_OTLP_HEADERS"]?.Split(',') ?? Array.Empty<string>();
                    foreach (var header in headers)
                    {
                        // Each header must be "key=value" with exactly one '='; a value containing
                        // '=' or an entry with no '=' makes startup fail.
                        var (key, value) = header.Split('=') is [var k, var v] ? (k, v) : throw new Exception($"Invalid header format {header}");

                        op.Headers.Add(key, value);
                    }

                    // The log file name also serves as the service name in telemetry.
                    op.ResourceAttributes.Add("service.name", logFileName);
                });
            }
        }

        /// <summary>
        /// Метод для добавления логирования к конфигурации веб-приложения.
        /// Метод внедряет конфигурацию и добавляет сервис логирования <c>Serilog</c> в
        /// хост приложения.
        /// </summary>
        private static void AddLogging(this WebApplicationBuilder builder)
        {
            builder.Host.UseSerilog(Configure);
        }

        /// <summary>
        /// Обеспечивает расширенные настройки для приложения ASP.NET Core с помощью Serilog.
        /// </summary>
        /// <remarks>
        /// Устанавливает поставщик и фильтр журнала, очищает регистратор по умолчанию, добавляет Serilog в службы приложения
        /// и настраивает детали инициализации регистратора.
        /// </remarks>
        /// <param name="builder">
        /// Инстанс <see cref="WebApplicationBuilder"/> используется для построения приложения. Метод
        /// расширяет возможности <see cref="WebApplicationBuilder"/> для добавления Serilog и связанной конфигурации.
        /// </param>
        /// <returns>
        /// Возвращает <see cref="WebApplicationBuilder"/> для обеспечения дополнительных настроек.
        /// </returns>
        public static WebApplicationBuilder AddSerilog(this WebApplicationBuilder builder, string baseFolder,
            string logFileName)
        {
            // These are stored in static fields read later by Configure, so in one process the
            // last AddSerilog call wins.
            SerilogApplicationBuilderExtensions.baseFolder = baseFolder;
            SerilogApplicationBuilderExtensions.logFileName = logFileName;
            builder.Services.AddSingleton<LoggingFolderProvider>();
            builder.Services.AddSingleton<LogFileProvider>();
            builder.Services.Configure<LogRetentionOptions>(builder.Configuration.GetSection("LogRetention"));

            // The default providers are cleared first, so only Serilog is left.
            builder.Logging.ClearProviders();
            builder.AddLogging();
            return builder;
        }
    }
}
