/*
 * Serves the description tags from ITagService as a grid. Each key/value pair becomes a TagModel
 * with Name taken from the key and Description from the value. The pairs are wrapped as a
 * queryable so the client's filter, sort and paging options can be applied by name against
 * TagModel.
 */
using System.Linq;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Base.Tags;

namespace Lanlafen.Aldelin.Host.Controllers
{
    [Authorize]
    [Route("api/[controller]")]
    public class TagsController : Controller
    {
        private readonly ITagService tagService;

        public TagsController(ITagService tagService)
        {
            this.tagService = tagService;
        }

        [HttpPost("getTags")]
        public GridRequestResult<TagModel> GetTags([FromBody] GridRequestOptions gridOptions)
        {
            var tagsQuery = tagService.GetDescriptionTags().Select(dt => new TagModel { Name = dt.Key, Description = dt.Value }).AsQueryable();
            // The options are built against TagModel, so grid field names must match its property
            // names.
            var options = gridOptions.ToFilterOptions(typeof(TagModel));

            // A null RequireTotalCount is handled like false, and TotalCount is then left unset.
            if (!gridOptions.RequireTotalCount.HasValue || !gridOptions.RequireTotalCount.Value)
            {
                return new GridRequestResult<TagModel>
                {
                    Data = tagsQuery.Options(options).ToArray()
                };
            }

            // TotalCount applies only options.Filter, not the full options, so it counts every tag
            // that matches the filter and ignores the other options applied to Data.
            return new GridRequestResult<TagModel>
            {
                Data = tagsQuery.Options(options).ToArray(),
                TotalCount = tagsQuery.Where(options.Filter).Count()
            };
        }
    }

    public class TagModel
    {
        public string Description { get; set; }

        public string Name { get; set; }
    }
}
