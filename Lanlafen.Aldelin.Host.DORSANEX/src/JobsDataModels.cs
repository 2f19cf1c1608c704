/*
 * Small job-related payloads: a technology stage reduced to its id and name, the rejected,
 * accepted and unknown counts reported when a job completes, and the inputs for a job duration
 * request (stage, equipment, planned count and start time).
 */
using System.Diagnostics.CodeAnalysis;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class JobAvailableTechnologyStageModel
  {
    public long Id { get; set; }
    public string Name { get; set; }

    public JobAvailableTechnologyStageModel(TechnologyStage stage)
    {
      Id = stage.Id;
      Name = stage.Name;
    }
  }

  public class JobCompletionData
  {
    public long JobId { get; set; }
    public int RejectedQuantity { get; set; }
    public int AcceptedQuantity { get; set; }
    public int UnknowQuantity { get; set; }
  }

  public class JobDurationRequest
  {
    public long TechnologyStageId { get; set; }
    public long EquipmentId { get; set; }
    public long PlannedCount { get; set; }
    public DateTimeOffset PlannedStartTime { get; set; }
  }
}
