// Stands in for the data-collection server's own settings as the host reaches them: its liveness
// (Lanlafen.DORSANEX.Contracts's IPingService), its event transports (the members of IEventTransportService the host calls), its identity (IServerInfoProvider),
// its licence (Lanlafen.DORSANEX.LicenseManagement's ILicenseManager) and the host's enrollment key.
// A licence it receives is only stored: it never validates one as genuine.
using System.Security.Cryptography;
using System.Text;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.LicenseManagement;

namespace DataCollectionServer;

public class ServerSettings : IPingService, IServerInfoProvider, ILicenseManager
{
    private readonly object sync = new();
    private readonly List<EventTransportInfo> transports = [];
    private readonly string uid = Guid.NewGuid().ToString();
    private string license;

    /// <summary>
    /// The public key the host enrolled with (api/auth/hostEnrollment); null until it has.
    /// </summary>
    public string HostPublicKey { get; set; }

    public bool Ping() => true;

    public bool IsActive() => true;

    public EventTransportInfo[] GetEventTransports()
    {
        lock (sync)
            return transports.ToArray();
    }

    public void AddEventTransport(EventTransportInfo eventTransportInfo)
    {
        ArgumentNullException.ThrowIfNull(eventTransportInfo);
        if (eventTransportInfo.TransportIdentifier == Guid.Empty)
            eventTransportInfo.TransportIdentifier = Guid.NewGuid();
        lock (sync)
        {
            if (transports.Any(t => t.TransportIdentifier == eventTransportInfo.TransportIdentifier))
                throw new InvalidOperationException($"Event transport {eventTransportInfo.TransportIdentifier} is already there.");
            transports.Add(eventTransportInfo);
        }
    }

    /// <summary>
    /// HID names this machine, UID this run of the server.
    /// </summary>
    public ServerInfo GetServerInfo() => new()
    {
        HID = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName)))[..32],
        UID = uid,
    };

    public bool LicenseIsValid => false;

    public ValidationResult ValidateLicense() => ValidateLicenseCommonFields(GetLicenseFile());

    public ValidationResult ValidateLicenseCommonFields(string license) => ValidationResult.FromFields([
        license is null
            ? ValidationField.Error("License", null, "No licence is installed.")
            : ValidationField.Error("License", null, "The data-collection server stand-in stores licences and validates none."),
    ]);

    public Task InstallLicenseAsync(string license)
    {
        lock (sync)
            this.license = license;
        return Task.CompletedTask;
    }

    public string GetLicenseFile()
    {
        lock (sync)
            return license;
    }
}
