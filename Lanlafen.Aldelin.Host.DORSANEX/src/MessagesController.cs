using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Receives the notifications a microservice publishes to the host (the KPI's DorsanexReportsClient:
    /// report templates and report-task states): the body is the notification with a "$type" property
    /// holding its CLR full name; it is published through MediatR to this library's handlers.
    /// </summary>
    [Authorize]
    [Route("api/messages")]
    public class MessagesController : Controller
    {
        private readonly IPublisher publisher;

        public MessagesController(IPublisher publisher)
        {
            this.publisher = publisher;
        }

        /// <summary>Publishes a notification; a "$type" that names none of this library's notifications answers 400.</summary>
        [HttpPut]
        public async Task<IActionResult> Publish([FromBody] JObject message, CancellationToken cancellationToken)
        {
            var type = typeof(MessagesController).Assembly.GetType(message?.Value<string>("$type") ?? string.Empty);
            if (type == null || type.IsAbstract || !typeof(INotification).IsAssignableFrom(type))
                return BadRequest();
            // Read as the sender wrote it (Newtonsoft, default settings): "$type" is not read as type information.
            await publisher.Publish(message.ToObject(type), cancellationToken);
            return Ok();
        }
    }
}
