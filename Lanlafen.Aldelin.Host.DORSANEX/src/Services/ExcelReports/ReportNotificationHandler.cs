/*
 * MediatR handler for four report notification types, each forwarded to the injected
 * ReportBuildCoordinator. Running goes to HandleRunning. CompletedSuccessfuly, Cancelled and
 * Failed all go to HandleCompleted. Each call is made synchronously inside the async method.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.ExcelReports
{
  public class ReportNotificationHandler :
    INotificationHandler<ReportNotification.Running>,
    INotificationHandler<ReportNotification.CompletedSuccessfuly>,
    INotificationHandler<ReportNotification.Cancelled>,
    INotificationHandler<ReportNotification.Failed>
  {
    private readonly ReportBuildCoordinator reportsBuilderCoordinator;

    public ReportNotificationHandler(ReportBuildCoordinator reportsBuilderCoordinator)
    {
      this.reportsBuilderCoordinator = reportsBuilderCoordinator;
    }

    public async Task Handle(ReportNotification.Running notification, CancellationToken cancellationToken)
    {
      reportsBuilderCoordinator.HandleRunning(notification);
    }

    public async Task Handle(ReportNotification.CompletedSuccessfuly notification,
      CancellationToken cancellationToken)
    {
      reportsBuilderCoordinator.HandleCompleted(notification);
    }

    /// <summary>
    /// A cancelled report takes the same HandleCompleted path as a successful one. The coordinator
    /// receives the Cancelled notification object itself.
    /// </summary>
    public async Task Handle(ReportNotification.Cancelled notification, CancellationToken cancellationToken)
    {
      reportsBuilderCoordinator.HandleCompleted(notification);
    }

    public async Task Handle(ReportNotification.Failed notification, CancellationToken cancellationToken)
    {
      // A failed report ends through HandleCompleted as well, passing the Failed notification.
      reportsBuilderCoordinator.HandleCompleted(notification);
    }
  }
}
