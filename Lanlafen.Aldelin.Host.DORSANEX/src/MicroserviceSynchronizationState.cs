/*
 * These are bit flags, so states combine: MicroserviceIsUnavailable plus AwaitingSynchronization
 * gives 6, and zero means no flag is set.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Flags]
public enum MicroserviceSynchronizationState
{
	Unknown = 0,
	Synchronized = 1 << 0,
	MicroserviceIsUnavailable = 1 << 1,
	AwaitingSynchronization = 1 << 2,
	SynchronizationIsDisabled = 1 << 3,
}
