/*
 * Runs subprogram tasks from XML by handing each task kind to ISubprogramAndVersionTaskService and
 * mapping the returned subprogram into an XmlTaskResultSubprogram. The "with version" variants
 * first create or upsert the subprogram, then pass that returned subprogram to the version call.
 * This attaches the version to the object just saved. Removal returns null, and an unmatched task
 * type falls out of the switch into NotSupportedException.
 */
using System;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class SubprogramTasksHandler : XmlTaskHandlerBase
  {
    private readonly ISubprogramAndVersionTaskService subprogramAndVersionTaskService;
    public override XmlTaskResultBase Process(XmlTaskBase task)
    {       
      switch (task)
      {
        case CreateSubprogramWithoutVersionTaskXml createSubprogramTask:
        {
          var subprogram = subprogramAndVersionTaskService.CreateSubprogram(createSubprogramTask.Subprogram);
          return Map<XmlTaskResultSubprogram>(subprogram);
        }
        
        case CreateSubprogramWithVersionTaskXml createSubprogramWithVersion:
        {
          var subprogram = subprogramAndVersionTaskService.CreateSubprogram(createSubprogramWithVersion.Subprogram);
          // The version is created only after the subprogram exists, using the object
          // CreateSubprogram returned.
          subprogramAndVersionTaskService.CreateSubprogramVersion(createSubprogramWithVersion.Version, subprogram);
          return Map<XmlTaskResultSubprogram>(subprogram);
        }
        
        case CreateOrUpdateSubprogramWithoutVersionTaskXml createOrUpdateSubprogramWithoutVersionTask:
        {
          var subprogram = subprogramAndVersionTaskService.CreateOrUpdateSubprogram(createOrUpdateSubprogramWithoutVersionTask.Subprogram);
          return Map<XmlTaskResultSubprogram>(subprogram);
        }
        
        case CreateOrUpdateSubprogramWithVersionTaskXml createOrUpdateSubprogramTask:
        {
          var subprogram = subprogramAndVersionTaskService.CreateOrUpdateSubprogram(createOrUpdateSubprogramTask.Subprogram);
          // Both steps are upserts, so repeating the same task updates rather than duplicates, as
          // far as the service's CreateOrUpdate calls do.
          subprogramAndVersionTaskService.CreateOrUpdateSubprogramVersion(createOrUpdateSubprogramTask.Version, subprogram);
          return Map<XmlTaskResultSubprogram>(subprogram);
        }
        
        case UpdateSubprogramTaskXml updateSubprogramTask:
        {
          // The task's Name picks the subprogram to change, while the Subprogram payload carries
          // its new data.
          var subprogram = subprogramAndVersionTaskService.UpdateSubprogram(updateSubprogramTask.Name, updateSubprogramTask.Subprogram);
          return Map<XmlTaskResultSubprogram>(subprogram);
        }
        
        case RemoveSubprogramTaskXml removeSubprogramTask:
        {
          subprogramAndVersionTaskService.RemoveSubprogram(removeSubprogramTask.Name);
          return null;
        }
      }
      // Reached only when no case matched, since every case returns.
      throw new NotSupportedException(task.GetType().Name);
    }
    
    public SubprogramTasksHandler(XmlTaskResultSerializer resultSerializer, ISubprogramAndVersionTaskService subprogramAndVersionTaskService) : base(resultSerializer)
    {
      this.subprogramAndVersionTaskService = subprogramAndVersionTaskService ?? throw new ArgumentNullException(nameof(subprogramAndVersionTaskService));
    }
  }
}
