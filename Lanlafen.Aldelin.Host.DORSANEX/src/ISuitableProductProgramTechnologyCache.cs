/*
 * Finds product and control program info for an equipment channel and main program, and
 * currentTime defaults to null when it is not given.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface ISuitableProductProgramTechnologyCache
    {
	    ProductProgramTechnologyInfo GetSuitableProductAndControlProgramInfos(long equipmentId, int channel, string mainProgram, DateTimeOffset? currentTime = default);
    }
}
