/*
 * Carries a captured screen bitmap with an optional agent timestamp and a required server
 * timestamp.
 */
using System;

namespace Lanlafen.DORSANEX.Contracts
{
  public class CaptureScreenResponse
  {
    public DateTimeOffset? AgentTimeStamp { get; set; }
    public DateTimeOffset ServerTimeStamp { get; set; }
    public byte[] Bitmap { get; set; }
  }
}
