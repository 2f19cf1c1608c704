/*
 * Provides create, read, update, delete, list and grid endpoints for message templates over a
 * generic grid DTO repository, plus the extra-field schema for the MessageTemplate owner type. Any
 * authenticated caller may read, while create, update and delete demand ManageReferenceBooks.
 */
using System.Linq;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;
using System.Collections.Generic;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Authorize]
    [Route("api/[controller]")]
    public class MessageTemplateController : Controller
    {
        /// <summary>
        /// A single repository serves view models for reads and accepts input models for writes.
        /// </summary>
        private readonly IGridDtoRepository<MessageTemplateViewModel, MessageTemplateInputModel> repository;
        private readonly IExtraFieldsService extraFieldsService;

        public MessageTemplateController(IGridDtoRepository<MessageTemplateViewModel, MessageTemplateInputModel> repository, IExtraFieldsService extraFieldsService)
        {
            this.repository = repository;
            this.extraFieldsService = extraFieldsService;
        }

        [HttpGet("{id}/get")]
        public MessageTemplateViewModel Get(long id)
        {
            return repository.Get(id);
        }

        [HttpGet("list")]
        public IEnumerable<MessageTemplateViewModel> GetList()
        {
            // ToArray runs the query inside the action, so the whole list is loaded before
            // serialization starts.
            return repository.Get().ToArray();
        }

        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        [HttpPost("create")]
        public MessageTemplateViewModel Create([FromBody] MessageTemplateInputModel model)
        {
            // Returns the view model that the repository produces from the input, not the posted
            // model itself.
            return repository.Add(model);
        }

        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        [HttpPost("update")]
        public MessageTemplateViewModel Update([FromBody] MessageTemplateInputModel model)
        {
            return repository.Update(model);
        }

        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        [HttpPost("{id}/delete")]
        public void Delete(long id)
        {
            repository.Delete(id);
        }

        [HttpGet("extraFieldSchema")]
        public IEnumerable<ExtraFieldModel> GetExtraFieldSchema()
        {
            // Always asks for the MessageTemplate owner type, whatever templates exist.
            return extraFieldsService.GetExtraFieldSchema(ExtraFieldOwnerType.MessageTemplate);
        }

        [HttpPost("grid")]
        public GridRequestResult<MessageTemplateViewModel> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
        {
            // The posted options go to the repository's GetGrid together with null and the
            // EnumExtensions.GetLocalization method group.
            return repository.GetGrid(gridRequestOptions, null, EnumExtensions.GetLocalization);
        }
    }
}
