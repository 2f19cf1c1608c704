using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation
{
    /// <summary>
    /// Threshold descriptor cache item for indicator validation
    /// </summary>
    /// <param name="Id">Threshold descriptor identifier</param>
    /// <param name="Name">Threshold descriptor name</param>
    /// <param name="Type">Threshold descriptor type</param>
    /// <param name="TolerantValue">Threshold tolerant value</param>
    public record ThresholdDescriptorCacheItem(
        long Id,
        string Name,
        ThresholdType Type,
        bool TolerantValue);
}
