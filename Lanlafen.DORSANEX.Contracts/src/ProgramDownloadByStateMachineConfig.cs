/*
 * Download setting driven by a state machine, grouping its starting method, state source, file
 * source, completing method and error detail source.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class ProgramDownloadByStateMachineConfig : ProgramDownloadConfigExtension
{
  public StateMachineStartingMethod StartingMethod { get; set; }

  public StateMachineStateSource StateSource { get; set; }

  public StateMachineFileSource FileSource { get; set; }

  public StateMachineCompletingMethod CompletingMethod { get; set; }

  public StateMachineErrorDetailSource ErrorDetailSource { get; set; }
}
