/*
 * View and input models for work-center groups. View models carry work centers as id/name pairs,
 * while the input model carries only their ids. Collections and ExtraFields start empty rather
 * than null.
 */
using System;
using System.Collections.Generic;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class WorkCenterGroupBaseViewModel : IIdContainer, IWorkCenterGroupModel, IModelWithId
  {
    public long Id { get; set; }
    public string Name { get; set; }
    public IdNameModel[] WorkCenters { get; set; } = Array.Empty<IdNameModel>();
  }

  public class WorkCenterGroupViewModel : WorkCenterGroupBaseViewModel, IExtraFieldsModel
  {
    public Dictionary<string, object> ExtraFields { get; set; } = new Dictionary<string, object>();
  }

  public class WorkCenterGroupInputModel : IWorkCenterGroupInputModel, IIdContainer, IExtraFieldsModel
  {
    public long Id { get; set; }
    public string Name { get; set; }
    public IEnumerable<long> WorkCenters { get; set; } = Array.Empty<long>();
    public Dictionary<string, object> ExtraFields { get; set; } = new Dictionary<string, object>();
  }
}
