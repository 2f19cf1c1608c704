/*
 * Holds per-channel upload settings, defaulting to an empty array rather than null.
 */
using System;

namespace Lanlafen.DORSANEX.Contracts;

public class ProgramUploadConfig
{
  public ProgramUploadConfigPerChannel[] PerChannel { get; set; } = Array.Empty<ProgramUploadConfigPerChannel>();
}
