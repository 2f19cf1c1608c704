/*
 * Defines the payload, the subscription parameters and the subscription that forward added
 * production confirm records for one driver and channel to a SignalR client. Subscribe filters the
 * event source's ObjectChanged stream of production confirm record models by the requested driver
 * identifier and channel number. Handle copies each new value into a
 * ProductionConfirmRecordAddedResponse and sends it. Dispose ends the stored stream subscription.
 */
using System.Reactive.Linq;
using DORSANEX.Core.Microservice.SignalR;
using DORSANEX.Adapter.Contracts;
using Lanlafen.Orm;
using NJsonSchema.Annotations;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Wire payload in which several members are computed from others rather than stored.
/// </summary>
public class ProductionConfirmRecordAddedResponse
{
    public long      Id                               { get; set; }
    public Guid      DriverIdentifier                 { get; set; }
    public DateTimeOffset      TimeStamp                        { get; set; }
    /// <summary>
    /// Mirrors StartDate, as EventEndTime mirrors EndDate, so the same time appears under both
    /// names.
    /// </summary>
    public DateTimeOffset      EventStartTime                   => StartDate;
    public DateTimeOffset?     EventEndTime                     => EndDate;
    public Guid      DriverStateIdentifier            { get; set; }
    public int       Number                           { get; set; }
    public DateTimeOffset      StartDate                        { get; set; }
    public DateTimeOffset?     EndDate                          { get; set; }
    /// <summary>
    /// Constant tag naming the kind of event, identical on every response.
    /// </summary>
    public string    EventLogId                       => "ProductionConfirm";
    public long      WorkCenterId                     { get; set; }
    public ProcessingProgramRecordModel? ProgramRecord { get; set; }
    public decimal   RejectedQuantity                 { get; set; }
    public decimal   UnknownQuantity                  { get; set; }
    public decimal   AcceptedQuantity                 { get; set; }
    /// <summary>
    /// Derived total that can't be set directly. For example, 2 rejected, 1 unknown and 7 accepted
    /// give a Quantity of 10.
    /// </summary>
    public decimal   Quantity                         => RejectedQuantity + UnknownQuantity + AcceptedQuantity;
    public int       TotalNumberOfMachinedParts       { get; set; }
    public TimeSpan  CuttingTime                      { get; set; }
    public string?   ProductCode                      { get; set; }
    public string?   ProductName                      { get; set; }
    public long?     ProductId                        { get; set; }
    public string?   ProgramName                      { get; set; }
    public string?   TechnologyVersionName            { get; set; }
    public string?   OperationName                    { get; set; }
}

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
public sealed class ProductionConfirmRecordAddedParams : SignalRSubscriptionParams
{
    public Guid DriverIdentifier { get; set; }
    public int Channel { get; set; }

    /// <summary>
    /// Equal only when the base comparison holds and both driver identifier and channel match.
    /// GetHashCode mixes the same three parts, so equal instances get equal hashes.
    /// </summary>
    public override bool Equals(object? obj)
    {
        return obj is ProductionConfirmRecordAddedParams subscribeParams && base.Equals(obj) &&
            this.DriverIdentifier == subscribeParams.DriverIdentifier && this.Channel == subscribeParams.Channel;
    }

    public override int GetHashCode()
    {
        // Seeds the hash, then folds in the base hash, the driver identifier and the channel in
        // turn by multiplying by a fixed factor and adding. In the default unchecked context the
        // arithmetic wraps on overflow instead of throwing.
        int hashCode = -2026084204;
        hashCode = hashCode * -1521134295 + base.GetHashCode();
        hashCode = hashCode * -1521134295 + this.DriverIdentifier.GetHashCode();
        hashCode = hashCode * -1521134295 + this.Channel.GetHashCode();
        return hashCode;
    }
}

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
public sealed class ProductionConfirmRecordAddedSubscription : SignalRSubscription<ISignalRClient, ProductionConfirmRecordAddedParams>
{
    private readonly IEventSource eventSource;
    private IDisposable? subscription;

    public ProductionConfirmRecordAddedSubscription(IEventSource eventSource, ISignalRClient client, ProductionConfirmRecordAddedParams request)
        : base(client, request)
    {
        this.eventSource = eventSource;
    }

    public override void Subscribe()
    {
        // Both filters must pass, so an event for the right driver on another channel is dropped.
        this.subscription = this.eventSource
            .EventsIncludingPreviousOf<ObjectChanged<ProductionConfirmRecordModel>>()
            .Where(x => x.NewValue.DriverIdentifier == this.Request.DriverIdentifier)
            .Where(x => x.NewValue.Number == this.Request.Channel) 
            .Subscribe(x => this.Handle(x.NewValue));
    }

    private void Handle(ProductionConfirmRecordModel model)
    {
        // Copies fields one to one. The computed members of the response take their values from
        // StartDate, EndDate and the three quantities.
        this.Client
            .ProductionConfirmRecordAdded(new ProductionConfirmRecordAddedResponse
            {
                Id = model.Id,
                DriverIdentifier = model.DriverIdentifier,
                Number = model.Number,
                TimeStamp = model.TimeStamp,
                StartDate = model.StartDate,
                TotalNumberOfMachinedParts = model.TotalNumberOfMachinedParts,
                CuttingTime = model.CuttingTime,
                AcceptedQuantity = model.AcceptedQuantity,
                UnknownQuantity = model.UnknownQuantity,
                RejectedQuantity = model.RejectedQuantity,
                ProgramRecord = model.ProgramRecord,
                DriverStateIdentifier = model.DriverStateIdentifier,
                EndDate = model.EndDate,
                WorkCenterId = model.WorkCenterId,
                ProductCode = model.ProductCode,
                ProductName = model.ProductName,
                ProductId = model.ProductId,
                ProgramName = model.ProgramName,
                TechnologyVersionName = model.TechnologyVersionName,
                OperationName = model.OperationName,
            });
    }
    
    /// <summary>
    /// Does nothing when Subscribe has not run.
    /// </summary>
    public override void Dispose() => this.subscription?.Dispose();
}
