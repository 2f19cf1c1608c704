/*
 * Broadcasts shift target change objects through one shared Rx subject. Register pushes an object
 * to each current subscription whose filter accepts it. That subscription's action is then handed
 * to the after-transaction executor rather than run inline.
 */
using DORSANEX.Adapter.Contracts;
using Microsoft.Extensions.Logging;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Globalization = System.Globalization;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ShiftTargetNotificationService : IShiftTargetNotificationService
{
    private readonly IAfterTransactionExecutor afterTransactionExecutor;
    private readonly ILogger<ShiftTargetNotificationService> logger;

    public ShiftTargetNotificationService(
        IAfterTransactionExecutor afterTransactionExecutor,
        ILogger<ShiftTargetNotificationService> logger)
    {
        this.afterTransactionExecutor = afterTransactionExecutor;
        this.logger = logger;
    }

    private readonly Subject<ShiftTargetChangedDto> jobSubject = new();

    public IDisposable Subscribe(Func<ShiftTargetChangedDto, bool> filter, Action<ShiftTargetChangedDto> action)
    {
        // The filter runs synchronously inside Register, and only the action is deferred;
        // disposing the returned handle ends the subscription.
        return jobSubject.Where(filter).Subscribe(dto => afterTransactionExecutor.Execute(_ =>
        {
            // A failing action is logged and swallowed, so its exception never reaches the
            // executor.
            try
            {
                action(dto);
            }
            catch (Exception e)
            {
                logger.LogError(e, $"ShiftTargetService notify exception");
            }
        }));
    }

    /// <summary>
    /// A plain Subject keeps no history, so subscriptions made after this call never receive this
    /// object.
    /// </summary>
    public void Register(ShiftTargetChangedDto action)
        => jobSubject.OnNext(action);
}
