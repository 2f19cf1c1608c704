/*
 * Manages extra fields over HTTP: listing, reading, grid queries, creating, updating, deleting,
 * and switching a field on or off. Every action except the column lookup also requires the
 * ManageExtraFields permission on top of the class-level sign-in check. The column lookup turns a
 * type name into an owner type, then builds one grid column per field the service returns for that
 * owner.
 */
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX.Controllers.ApiControllers
{
    [Authorize]
    [Route("api/[controller]")]
    public class ExtraFieldsController : Controller
    {
        private readonly IExtraFieldsService extraFieldsService;
        private readonly IGridColumnService gridColumnService;

        public ExtraFieldsController(IExtraFieldsService extraFieldsService, IGridColumnService gridColumnService)
        {
            this.extraFieldsService = extraFieldsService;
            this.gridColumnService = gridColumnService;
        }

        [HttpGet]
        [Demand(DORSANEXPermission.ManageExtraFields)]
        public ExtraFieldDto[] Get() => extraFieldsService.Get().ToArray();

        [HttpGet("{key}")]
        [Demand(DORSANEXPermission.ManageExtraFields)]
        public ExtraFieldDto Get(long key) => extraFieldsService.Get(key);

        /// <summary>
        /// This uses POST so the grid options can travel in the request body; GridRequestProcessor
        /// builds the result from the service's full field list and those options.
        /// </summary>
        [HttpPost("grid")]
        [Demand(DORSANEXPermission.ManageExtraFields)]
        public GridRequestResult<ExtraFieldDto> GetGrid([FromBody] GridRequestOptions gridRequestOptions) => GridRequestProcessor.ToGridRequestResult(extraFieldsService.Get(), gridRequestOptions);

        [HttpPost]
        [Demand(DORSANEXPermission.ManageExtraFields)]
        public void Post([FromBody] ExtraFieldDto entity) => extraFieldsService.Add(entity);

        [HttpPut]
        [Demand(DORSANEXPermission.ManageExtraFields)]
        public void Put([FromBody] ExtraFieldDto entity) => extraFieldsService.Update(entity);

        [HttpDelete("{key}")]
        [Demand(DORSANEXPermission.ManageExtraFields)]
        public void Delete(long key) => extraFieldsService.Delete(key);

        /// <summary>
        /// The key is bound from the route and passed to ActivateExtraField.
        /// </summary>
        [HttpPost("{key}/awaitForAddition")]
        [Demand(DORSANEXPermission.ManageExtraFields)]
        public void AwaitForAddition([FromRoute] long key) => extraFieldsService.ActivateExtraField(key);

        [HttpPost("{key}/disable")]
        [Demand(DORSANEXPermission.ManageExtraFields)]
        public void Disable([FromRoute] long key) => extraFieldsService.DisableExtraField(key);

        /// <summary>
        /// This action has no Demand attribute, so any signed-in user can read the columns. The
        /// Select is deferred, so the lambda runs only when the response is enumerated.
        /// </summary>
        [HttpGet("extraFieldColumns/{typeName}")]
        public IEnumerable<GridColumnOptions> GetExtraFieldColumns(string typeName) => extraFieldsService.GetByOwnerFromDomain(typeName.GetOwnerType())
                .Select(x =>
                {
                    // The column is created from the pair's second item and the field's
                    // ColumnName.
                    var column = gridColumnService.CreateColumn(x.Item2, x.Item1.ColumnName);
                    // This assignment replaces any caption CreateColumn set, so the field's own
                    // caption is the one shown.
                    column.Caption = x.Item1.Caption;
                    return column;
                });
    }
}
