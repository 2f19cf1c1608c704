using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Underproduction reason fields without the extra fields; UnderproductionReasonViewModel adds them.
/// </summary>
public class UnderproductionReasonBaseViewModel : IIdContainer, IUnderproductionReasonModel
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string Color { get; set; }
    public int SortOrder { get; set; }
}
