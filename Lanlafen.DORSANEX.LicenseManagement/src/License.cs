namespace Lanlafen.DORSANEX.LicenseManagement;

/// <summary>
/// What a genuine licence grants. A module section the licence leaves out reads as not enabled.
/// </summary>
public class License
{
    public LicenseType Type { get; set; }
    public HostLicense Host { get; set; }
    public ModuleLicense KPI { get; set; } = new();
    public ModuleLicense VNC { get; set; } = new();
    public ModuleLicense Audit { get; set; } = new();
    public ModuleLicense Messenger { get; set; } = new();
    public ModuleLicense ToolManagement { get; set; } = new();
    public ModuleLicense APS { get; set; } = new();
}

public class HostLicense
{
    /// <summary>
    /// The application UID the licence is bound to.
    /// </summary>
    public string UID { get; set; }

    public int? WorkCenters { get; set; }
}

public class ModuleLicense
{
    /// <summary>
    /// "True" when the module is enabled.
    /// </summary>
    public string Enabled { get; set; }
}
