/*
 * Names the node that download states come from and lists the ready, completed and error state
 * values, each defaulting to empty.
 */
using System;

namespace Lanlafen.DORSANEX.Contracts;

public class StateMachineStateSource
{
  public NodeConfig Source { get; set; }

  public string[] ReadyToStartDownloadStates { get; set; } = Array.Empty<string>();

  public string[] DownloadCompletedStates { get; set; } = Array.Empty<string>();

  public string[] ErrorStates { get; set; } = Array.Empty<string>();
}
