/*
 * Serves stored message attachments to callers holding the EditSettings permission. One endpoint
 * returns an attachment's bytes as a named download with its media type. The others project
 * attachments through MessageAttachmentGridMapper into grid rows, either as an open query or
 * filtered to one message and paged by the posted grid options. All data is read through the
 * session of the injected database context.
 */
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Microservice.Permissions;
using DORSANEX.Messenger.Data;
using DORSANEX.Messenger.Domain;
using Microsoft.AspNetCore.Mvc;
using File = System.IO.File;

namespace DORSANEX.Messenger.Api.Controllers;

[ApiController]
[Route("api/[controller]")]
[Demand(MessengerPermissions.EditSettings)]
public class MessageAttachmentController : ControllerBase
{
    private readonly IDatabaseContext dbContext;
    private readonly MessageAttachmentGridMapper mapper;
    
    [HttpGet("File/{key}")]
    public FileContentResult File(long key)
    {
        var messageAttachment = dbContext.Session.Query.Single<MessageAttachment>(key);
        var file = new FileContentResult(messageAttachment.Data, messageAttachment.MediaType)
        {
            FileDownloadName = messageAttachment.FileName,
        };
        
        return file;
    }

    [HttpGet]
    public IQueryable<MessageAttachmentGrid> Get()
    {
        return mapper.MapQuery(dbContext.Session.Query.All<MessageAttachment>());
    }

    [HttpPost("Grid")]
    public GridRequestResult<MessageAttachmentGrid> Grid(long messageId, [FromBody] GridRequestOptions gridRequestOptions)
    {
        // Filtering runs on the entity query before mapping, so the grid options page and sort
        // only this message's attachments.
        var messageAttachments = dbContext.Session.Query.All<MessageAttachment>()
            .Where(x => x.Message.Id == messageId);
        return mapper.MapQuery(messageAttachments).ToGridRequestResult(gridRequestOptions);
    }
    
    public MessageAttachmentController(IDatabaseContext dbContext, MessageAttachmentGridMapper mapper)
    {
        this.dbContext = dbContext;
        this.mapper = mapper;
    }
}
