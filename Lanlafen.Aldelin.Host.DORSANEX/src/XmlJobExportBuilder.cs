/*
 * Turns a job export request into a serializable root document. It loads the job named in the
 * request, looks up the requesting user, and chooses the data provider method by the request's
 * runtime type. The provider builds the job event, and Build only wraps it in XmlExportJobRoot.
 */
using System;
using System.Linq;
using DORSANEX.Core;
using DORSANEX.Core.ImportExport;
using DORSANEX.Core.ImportExport.Extensions;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class XmlJobExportBuilder: IJobExportBuilder
  {
    private readonly IXmlExportJobDataProvider dataProvider;
    private readonly IUserStore userStore;

    public XmlJobExportBuilder(IXmlExportJobDataProvider dataProvider, IUserStore userStore)
    {
      this.dataProvider = dataProvider ?? throw new ArgumentNullException(nameof(dataProvider));
      this.userStore = userStore;
    }

    public XmlExportJobRoot Build(JobExportRequestBase request)
    {
      var job = GetXmlExport(request);
      return new XmlExportJobRoot {JobExport = job};
    }

    private XmlExportJobBase GetXmlExport(JobExportRequestBase request)
    {
      var job = Query.SingleOrDefault<Job>(request.JobId);

      userStore.TryGetUserBySid(request.UserSid, out DorsanexUser user, false);

      // Cases are tested in order and the first type match wins; only the confirm, postpone and
      // remove branches pass the user on.
      switch (request)
      {
        case JobDetailExportRequest r:
          return dataProvider.GetJobDetail(job, r.Timestamp);
        case JobStartExportRequest r:
          return dataProvider.GetJobStart(job);
        case JobEndExportRequest r:
          return dataProvider.GetJobEnd(job, r.Timestamp);
        case JobConfirmProductionExportRequest r:
          return dataProvider
                 .GetJobProductionConfirm(job, r.Quantity, r.ComponentConsumption, r.Comment, user, r.Timestamp);
        case JobOvertimeExportRequest r:
          return dataProvider.GetJobOvertime(job);
        case JobSuspendsExportRequest r:
          return dataProvider.GetJobSuspendPeriods(job);
        case JobPostponeExportRequest r:
          return dataProvider.GetJobPostpone(job, user, r.Timestamp, r.PostponeReasonId);
        case JobRemoveExportRequest r:
          // Remove uses the job carried by the request, not the one loaded by id above.
          return dataProvider.GetJobRemove(r.Job, user, r.Timestamp);
        default:
          // Any other request type ends here with an exception.
          throw new NotSupportedException($"Job request of type {request.GetType()} is not supported");
      }
    }
  }
}
