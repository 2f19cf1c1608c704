/*
 * Composite key, compared by value, for indicator-to-parameter lookups per work center and program
 * version.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public record IndicatorToParameterCacheKey(long IndicatorId, long WorkCenterId, long ControlProgramVersionId, long? SubprogramId);
