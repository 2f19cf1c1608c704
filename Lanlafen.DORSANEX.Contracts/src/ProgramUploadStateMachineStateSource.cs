/*
 * Names the node that upload states come from and lists the ready, completed and error state
 * values, each defaulting to empty.
 */
using System;

namespace Lanlafen.DORSANEX.Contracts;

public class ProgramUploadStateMachineStateSource
{
  public NodeConfig Source { get; set; }

  public string[] ReadyToStartUploadStates { get; set; } = Array.Empty<string>();

  public string[] UploadCompletedStates { get; set; } = Array.Empty<string>();

  public string[] ErrorStates { get; set; } = Array.Empty<string>();
}
