/*
 * Holds per-channel download settings, defaulting to an empty array rather than null.
 */
using System;

namespace Lanlafen.DORSANEX.Contracts;

public class ProgramDownloadConfig
{
  public ProgramDownloadConfigPerChannel[] PerChannel { get; set; } = Array.Empty<ProgramDownloadConfigPerChannel>();
}
