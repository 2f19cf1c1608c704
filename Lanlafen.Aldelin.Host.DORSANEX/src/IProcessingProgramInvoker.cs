namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Update machine control program
  /// </summary>
  public interface IProcessingProgramInvoker
  {
    /// <summary>
    /// Called with the new processing program of an equipment unit.
    /// </summary>
    public void OnProcessingProgramChanged(long equipmentId, ProcessingProgramModel data);
  }
}
