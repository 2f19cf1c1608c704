/*
 * Exposes threshold descriptors over HTTP under api/ThresholdDescriptor. Each action forwards its
 * argument in one call to an injected service and returns that result unchanged. Get, list,
 * create, update, delete and grid all go to the threshold descriptor service, where delete maps to
 * Remove. The extra field schema comes from the extra fields service for the ThresholdDescriptor
 * owner type, and the next sort order comes from the sort order getter. The controller keeps no
 * state beyond the three services, so its actions need no particular call order.
 */
using System.Collections.Generic;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Reads are open to any authenticated user; create, update, delete and nextSortOrder require
    /// the Demand permission.
    /// </summary>
    [Authorize]
    [Route("api/[controller]")]
    public class ThresholdDescriptorController : Controller
    {
        /// <summary>
        /// Supplies only the extra field schema; no other action uses it.
        /// </summary>
        private readonly IExtraFieldsService extraFieldsService;
        /// <summary>
        /// Used only by GetNextSortOrder, which asks it for the next value for the
        /// ThresholdDescriptor type.
        /// </summary>
        private readonly ISortOrderGetter sortOrderGetter;
        /// <summary>
        /// Backs every CRUD, list and grid action, and the controller adds no logic around its
        /// calls.
        /// </summary>
        private readonly IThresholdDescriptorService thresholdDescriptorService;

        /// <summary>
        /// The framework's dependency injection supplies the three services each time it creates
        /// the controller.
        /// </summary>
        public ThresholdDescriptorController(
            IExtraFieldsService extraFieldsService,
            ISortOrderGetter sortOrderGetter,
            IThresholdDescriptorService thresholdDescriptorService)
        {
            // The fields are readonly, so these assignments are the only place the services are
            // set.
            this.extraFieldsService = extraFieldsService;
            this.sortOrderGetter = sortOrderGetter;
            this.thresholdDescriptorService = thresholdDescriptorService;
        }

        // GET api/ThresholdDescriptor/5/get
        [HttpGet]
        [Route("{id}/get")]
        public ThresholdDescriptorViewModel Get(long id) => thresholdDescriptorService.Get(id);
        // GET api/ThresholdDescriptor/list
        [HttpGet]
        [Route("list")]
        public ThresholdDescriptorViewModel[] GetList() => thresholdDescriptorService.GetList();
        // POST api/ThresholdDescriptor/create
        [HttpPost]
        [Route("create")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public ThresholdDescriptorViewModel Create([FromBody] ThresholdDescriptorBaseModel model)
            => thresholdDescriptorService.Add(model);
        // POST api/ThresholdDescriptor/update
        [HttpPost]
        [Route("update")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public ThresholdDescriptorViewModel Update([FromBody] ThresholdDescriptorBaseModel model)
            => thresholdDescriptorService.Update(model);
        // POST api/ThresholdDescriptor/5/delete
        [HttpPost]
        [Route("{id}/delete")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public void Delete(long id) => thresholdDescriptorService.Remove(id);
        // POST api/ThresholdDescriptor/grid
        [HttpPost]
        [Route("grid")]
        public GridRequestResult<ThresholdDescriptorGridModel> GetGrid([FromBody] GridRequestOptions options)
            => thresholdDescriptorService.GetGrid(options);
        // GET api/ThresholdDescriptor/extraFieldSchema
        [HttpGet]
        [Route("extraFieldSchema")]
        public IEnumerable<ExtraFieldModel> GetExtraFieldSchema()
            => extraFieldsService.GetExtraFieldSchema(ExtraFieldOwnerType.ThresholdDescriptor);
        #region SortOrder
        /// <summary>
        /// Returns the next sort order value for a new ThresholdDescriptor, so clients can prefill
        /// it on create. It needs the edit permission because only editors create descriptors.
        /// </summary>
        [Route("nextSortOrder")]
        [HttpGet]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public int GetNextSortOrder() => sortOrderGetter.GetNextSortOrder<ThresholdDescriptor>();
        #endregion
    }
}
