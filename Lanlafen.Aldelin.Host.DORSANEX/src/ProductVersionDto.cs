namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Identifies a product version by its code together with a version number.
/// </summary>
public class ProductVersionDto
{
    public string ProductCode { get; set; }
    public int VersionNumber { get; set; }
}
