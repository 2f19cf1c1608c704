/*
 * Read-side shape of a control program, with program type, processing type and department as
 * nested mapped models and Channel optional.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ControlProgramBaseViewModel : IIdContainer, IControlProgramModel
  {
    public long Id { get; set; }
    public string Name { get; set; }
    public ControlProgramTypeBaseViewModel ProgramType { get; set; }
    public ProcessingTypeBaseViewModel ProcessingType { get; set; }
    public string Category { get; set; }
    public IdNameModel Department { get; set; }
    public string Comment { get; set; }
    public int? Channel { get; set; }
  }
}
