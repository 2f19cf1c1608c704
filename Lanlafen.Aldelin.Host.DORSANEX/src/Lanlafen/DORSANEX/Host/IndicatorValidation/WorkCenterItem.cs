/*
 * Immutable record holding the driver identifier, id and real-time validation flag read from an
 * Equipment entity.
 */
using System;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation;

public record WorkCenterItem(Guid DriverIdentifier, long WorkCenterId, bool EnableRealTimeValidation);
