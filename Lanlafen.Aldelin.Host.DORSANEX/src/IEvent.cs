/*
 * Internal read-only event record: a driver id, a driver state id and a timestamp, each marked as
 * a persisted field with a display title key.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

internal interface IEvent : IDPADomainObject
{
    [Field, Title("title_driverIdentifier")] Guid DriverIdentifier { get; }
    [Field, Title("title_eventIdentifier")] Guid DriverStateIdentifier { get; }
    [Field, Title("title_timeStamp")] DateTimeOffset TimeStamp { get; }
}
