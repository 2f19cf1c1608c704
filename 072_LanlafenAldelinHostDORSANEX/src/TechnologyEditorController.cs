using Lanlafen.DORSANEX.Host.Contracts;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Route("api/[controller]")]
    [Authorize]
    public class TechnologyEditorController(ITechnologyEditorDataMapper technologyEditorDataProvider) : ControllerBase
    {
        /// <summary>
        /// The route segment is named technologyKey while the parameter is technologyId, so the
        /// path value is not bound to it by name.
        /// </summary>
        [HttpGet("getTechnologyTree/{technologyKey}")]
        public TechnologyEditorTree GetTechnologyTree(long technologyId)
        {
            return technologyEditorDataProvider.GetEditorTree(technologyId);          
        }
    }
}
