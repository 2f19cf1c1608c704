/*
 * Serves the technology editor tree over HTTP: one authenticated GET takes a technology id and
 * returns what the injected editor data mapper builds for it.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Route("api/[controller]")]
    [Authorize]
    public class TechnologyEditorController(ITechnologyEditorDataMapper technologyEditorDataProvider) : ControllerBase
    {
        [HttpGet("getTechnologyTree/{technologyId}")]
        public TechnologyEditorTree GetTechnologyTree(long technologyId)
        {
            // The id goes to the mapper without any check here, so the mapper decides the result
            // for an unknown technology.
            return technologyEditorDataProvider.GetEditorTree(technologyId);          
        }
    }
}
