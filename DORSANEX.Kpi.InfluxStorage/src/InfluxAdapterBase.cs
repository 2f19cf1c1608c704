/*
 * Holds the InfluxDB connection settings and client shared by adapter classes, and builds the Flux
 * origin filters they combine into queries. Options are built once in the constructor. The client
 * is created lazily, and it is disposed and replaced when it is older than 30 minutes or when
 * RecreateClient is called after a failure. Tag values are escaped before they are placed in Flux
 * string literals.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using InfluxDB.Client;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace DORSANEX.Kpi.InfluxStorage;

public class InfluxAdapterBase
{
    private Lazy<InfluxDBClient> influxDbClient;
    /// <summary>
    /// Stays MinValue until a client is actually built, so every getter call before that replaces
    /// the unused Lazy; no client is disposed in that case.
    /// </summary>
    private DateTimeOffset clientCreationTimestamp = DateTimeOffset.MinValue;

    internal InfluxStorageSchema Schema { get; init; }
    internal ILogger Logger { get; init; }
    internal CancellationToken CancellationToken { get; init; }

    protected InfluxAdapterBase(InfluxStorageSchema schema, ILogger logger, CancellationToken cancellationToken)
    {
        Schema = schema;
        Logger = logger ?? NullLogger.Instance;
        CancellationToken = cancellationToken;
        var minTimeout = TimeSpan.FromSeconds(10);
        // Timeouts below 10 s are raised to 10 s; schema 3 s gives 10 s.
        var timeout = schema.Timeout < minTimeout ? minTimeout : schema.Timeout;
        var builder = new InfluxDBClientOptions.Builder()
            .Url(schema.Host)
            .TimeOut(timeout)
            .Org(schema.Organization);
        // A token takes precedence; otherwise user and password are used, with null read as empty.
        if (!string.IsNullOrEmpty(schema.Token))
        {
            _ = builder.AuthenticateToken(schema.Token.ToCharArray());
        }
        else
        {
            _ = builder.Authenticate(schema.User ?? "", (schema.Password ?? "").ToCharArray());
        }
        options = builder.Build();
        RecreateClient();
    }

    internal InfluxDBClient InfluxDBClient
    {
        get
        {
            // Age is counted from the client's creation. After 30 minutes the next access disposes
            // it and builds a fresh one.
            if ((DateTimeOffset.Now - clientCreationTimestamp).TotalMinutes > 30)
            {
                if (influxDbClient.IsValueCreated)
                {
                    Logger.LogDebug("Influx client usage timeout");
                }
                RecreateClient();
            }
            return influxDbClient.Value;
        }
    }

    private readonly InfluxDBClientOptions options;
    protected void RecreateClient()
    {
        if (influxDbClient?.IsValueCreated ?? false)
        {
            Logger.LogDebug("Disposing influx client");
            influxDbClient.Value?.Dispose();
        }
        // The timestamp is set inside the factory, so age counts from the real construction, not
        // from this call.
        influxDbClient = new Lazy<InfluxDBClient>(() =>
        {
            clientCreationTimestamp = DateTimeOffset.Now;
            return new InfluxDBClient(options);
        });
    }

    private static string EscapeFluxString(string value)
    {
        // Backslashes are doubled first so those added by the later replacements aren't doubled
        // again. Example: a"b becomes a\"b. A null input stays null.
        return value?.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("${", "\\${");
    }

    protected string GetOriginQuery()
    {
        // Defines a Flux function origin(start, stop) reading the bucket's range filtered by
        // measurement; the overloads below add tag filters to it.
        return "origin = (start, stop) => " + FlexQueryExtensions.Filter(
            FlexQueryExtensions.RangeFromBucket(Schema.Bucket, "start", "stop"),
            "(r) => r[\"_measurement\"] == \"" + Schema.Measurement + "\"");
    }

    protected string GetOriginQuery(string context)
    {
        return FlexQueryExtensions.Filter(GetOriginQuery(),
            $"(r) => r[\"{Utility.ContextIdTag}\"] == \"{EscapeFluxString(context)}\"");
    }

    protected string GetOriginQuery(string equipment, string valueId)
    {
        return FlexQueryExtensions.Filter(GetOriginQuery(),
            $"(r) => r[\"{Utility.EquipmentIdTag}\"] == \"{EscapeFluxString(equipment)}\" and r[\"{Utility.ValueIdTag}\"] == \"{EscapeFluxString(valueId)}\"");
    }

    protected string GetOriginQuery(long[] equipmentList, string valueId)
    {
        return FlexQueryExtensions.Filter(GetOriginQuery(),
            $"(r) => r[\"{Utility.EquipmentIdTag}\"] =~ {Utility.BuildRegexForList(equipmentList)} and r[\"{Utility.ValueIdTag}\"] == \"{EscapeFluxString(valueId)}\"");
    }

    protected virtual async Task WriteRecordsAsync(List<InfluxRecord> records)
    {
        var api = InfluxDBClient.GetWriteApiAsync();
        // Records are written with nanosecond precision to the schema's bucket and organization.
        await api.WriteMeasurementsAsync(records, InfluxDB.Client.Api.Domain.WritePrecision.Ns, Schema.Bucket, Schema.Organization, CancellationToken);
    }
}
