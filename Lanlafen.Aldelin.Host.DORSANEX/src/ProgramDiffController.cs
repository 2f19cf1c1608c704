/*
 * Serves two authorized GET endpoints that take a history item id from the query string and return
 * the diff model from the injected compare service unchanged.
 */
#nullable enable
using System;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Localization;
using Swashbuckle.AspNetCore.Annotations;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Every action requires an authenticated user, and the route resolves to api/ProgramDiff.
    /// </summary>
    [Authorize]
    [Route("api/[controller]")]
    public class ProgramDiffController : Controller
    {
        private readonly IProgramCompareService programCompareService;

        [HttpGet("diffControlProgramVersion")]
        public ProgramDiffModel DiffControlProgramVersion(long historyItemId)
        {
            return programCompareService.DiffControlProgramVersion(historyItemId);
        }

        [HttpGet("diffSubprogramVersion")]
        public ProgramDiffModel DiffSubprogramVersion(long historyItemId)
        {
            return programCompareService.DiffSubprogramVersion(historyItemId);
        }

        public ProgramDiffController(
            IProgramCompareService programCompareService
        )
        {
            // Throwing here turns a missing dependency into an error when the controller is built,
            // not a null dereference on the first request.
            this.programCompareService = programCompareService ?? throw new ArgumentNullException(nameof(programCompareService));
        }
    }
}
