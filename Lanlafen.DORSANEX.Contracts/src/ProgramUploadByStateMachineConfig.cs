/*
 * Upload setting driven by a state machine: its starting method, upload state source, completing
 * method and error detail source.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class ProgramUploadByStateMachineConfig : ProgramUploadConfigExtension
{
  public StateMachineStartingMethod StartingMethod { get; set; }

  public ProgramUploadStateMachineStateSource StateSource { get; set; }

  public StateMachineCompletingMethod CompletingMethod { get; set; }

  public StateMachineErrorDetailSource ErrorDetailSource { get; set; }
}
