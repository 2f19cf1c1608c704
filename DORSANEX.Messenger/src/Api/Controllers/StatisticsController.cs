/*
 * Returns counts of message deliveries by status to callers holding the EditSettings permission.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Microservice.Permissions;
using DORSANEX.Messenger.Client.Models;
using DORSANEX.Messenger.Data;
using DORSANEX.Messenger.Domain;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.Messenger.Api.Controllers;

[ApiController]
[Route("api/[controller]")]
[Demand(MessengerPermissions.EditSettings)]
public class StatisticsController : ControllerBase 
{
    private readonly IDatabaseContext dbContext;

    public StatisticsController(IDatabaseContext dbContext)
    {
        this.dbContext = dbContext;
    }

    /// <summary>
    /// Получить статистику по доставкам сообщений
    /// </summary>
    [HttpGet]
    public DeliveryStatistics Get()
    {
        // Runs one count query over all MessageDelivery records, comparing the status as an int.
        // The three counts below are three separate queries, and deliveries with a status other
        // than these three are not counted.
        int GetCount(DeliveryStatus deliveryStatus)
            => this.dbContext.Session.Query.All<MessageDelivery>().Where(x => (int)x.DeliveryStatus == (int)deliveryStatus).Count();
        
        return new DeliveryStatistics {
            Queued = GetCount(DeliveryStatus.Queued),
            Delivered = GetCount(DeliveryStatus.Delivered),
            Error = GetCount(DeliveryStatus.Error),
        };
    }
}
