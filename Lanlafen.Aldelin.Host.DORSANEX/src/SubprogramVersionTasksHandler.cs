/*
 * Runs subprogram version tasks from XML, passing each to ISubprogramAndVersionTaskService and
 * mapping the returned version into XmlTaskResultSubprogramVersion. Versions are addressed by the
 * owning subprogram's name, plus a version number for update and remove. Removal returns null, and
 * unknown task types end in NotSupportedException.
 */
using System;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class SubprogramVersionTasksHandler : XmlTaskHandlerBase
  {
    private readonly ISubprogramAndVersionTaskService subprogramAndVersionTaskService;
    public override XmlTaskResultBase Process(XmlTaskBase task)
    {       
      switch (task)
      {
        case CreateSubprogramVersionTaskXml createSubprogramVersionTask:
        {
          // Here the parent is named by SubprogramName, unlike the subprogram handler, which
          // passes the subprogram object it just saved.
          var version = subprogramAndVersionTaskService.CreateSubprogramVersion(createSubprogramVersionTask.Version, createSubprogramVersionTask.SubprogramName);
          return Map<XmlTaskResultSubprogramVersion>(version);
        }
        
        case CreateOrUpdateSubprogramVersionTaskXml createOrUpdateSubprogramVersionTask:
        {
          var version = subprogramAndVersionTaskService.CreateOrUpdateSubprogramVersion(createOrUpdateSubprogramVersionTask.Version, createOrUpdateSubprogramVersionTask.SubprogramName);
          return Map<XmlTaskResultSubprogramVersion>(version);
        }
        
        case UpdateSubprogramVersionTaskXml updateSubprogramVersionTask:
        {
          // SubprogramName and VersionNumber together select the version to replace with the
          // Version payload.
          var version = subprogramAndVersionTaskService.UpdateSubprogramVersion(updateSubprogramVersionTask.Version, updateSubprogramVersionTask.SubprogramName, updateSubprogramVersionTask.VersionNumber);
          return Map<XmlTaskResultSubprogramVersion>(version);          
        }
        
        case RemoveSubprogramVersionTaskXml removeSubprogramVersionTask:
        {
          subprogramAndVersionTaskService.RemoveSubprogramVersion(removeSubprogramVersionTask.SubprogramName, removeSubprogramVersionTask.VersionNumber);
          return null;
        }
      }
      
      // Reached only when no case matched, since every case returns.
      throw new NotSupportedException(task.GetType().Name);
    }
    
    public SubprogramVersionTasksHandler(XmlTaskResultSerializer resultSerializer, ISubprogramAndVersionTaskService subprogramAndVersionTaskService) : base(resultSerializer)
    {
      this.subprogramAndVersionTaskService = subprogramAndVersionTaskService ?? throw new ArgumentNullException(nameof(subprogramAndVersionTaskService));
    }
  }
}
