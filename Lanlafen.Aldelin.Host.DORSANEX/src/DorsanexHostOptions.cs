
/*
 * Root options object for the host, with web addresses, default server endpoint, database, locale
 * and nested signal, microservice and indicator storage sections.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DorsanexHostOptions
{
    public string HostWebAddresses { get; set; }
    public string DefaultDorsanexServerAddress { get; set; } = "127.0.0.1";
    public ushort DefaultDorsanexServerPort { get; set; } = 45616;
    public DatabaseConnectionOptions DatabaseConnection { get; set; }
    public int PreconfigureOptions { get; set; }
    public string SystemLocale { get; set; }

    /// <summary>
    /// Хост для обращений к Web API
    /// </summary>
    public string DefaultHostAddress { get; set; } = "localhost";

    public Signals2Options Signals2 { get; set; }

    public MicroservicesConnectionOptions Microservices { get; set; }

    /// <summary>
    /// Настройки хранения индикаторных данных
    /// </summary>
    public IndicatorStorageOptions IndicatorStorage { get; set; } = new ();
}
