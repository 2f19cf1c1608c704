/*
 * The kind of change to microservice settings, with zero reserved for Unknown.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum MicroserviceSettingsChangeType
{
	Unknown = 0,
	Added = 1,
	Deleted = 2,
	Updated = 3,
}
