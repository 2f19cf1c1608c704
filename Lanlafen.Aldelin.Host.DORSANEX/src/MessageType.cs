/*
 * Message kinds; Accident is zero, so a default value reads as Accident.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum MessageType
{
	Accident = 0,
	Info = 1,
}
