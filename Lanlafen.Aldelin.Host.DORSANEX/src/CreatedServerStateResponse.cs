/*
 * Response holding a name and a GUID state identifier.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public sealed class CreatedServerStateResponse
  {
    public string Name { get; set; }
    public Guid StateIdentifier { get; set; }
  }
}
