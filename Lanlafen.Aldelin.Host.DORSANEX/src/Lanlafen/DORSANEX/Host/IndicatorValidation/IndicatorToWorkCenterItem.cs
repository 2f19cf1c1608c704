using System;
using Lanlafen.DORSANEX.Host.Contracts;

#nullable enable

namespace Lanlafen.DORSANEX.Host.IndicatorValidation
{
    /// <summary>
    /// Work center real-time validation configuration item for indicator validation
    /// </summary>
    /// <param name="WorkCenterId">Work center identifier</param>
    /// <param name="DriverIdentifier">Driver identifier</param>
    /// <param name="MainChannel">Main channel reference number</param>
    /// <param name="EnableValidation">Real-time validation enabled flag</param>
    /// <param name="DetermineNcStrategy">Nonconformity determine strategy</param>
    public record IndicatorToWorkCenterItem
        (long WorkCenterId,
        Guid DriverIdentifier,
        int MainChannel,
        bool EnableValidation,
        RealTimeValidationDetermineNcStrategy DetermineNcStrategy);
}
