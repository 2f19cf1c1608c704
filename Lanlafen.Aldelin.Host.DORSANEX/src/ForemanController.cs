using DORSANEX.Core.Grid;
using DORSANEX.Core.Security;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Every action here is scoped by the security identifier of the signed-in user, so each
    /// foreman sees only data tied to that identifier.
    /// </summary>
    [Authorize]
    [Route("api/[controller]")]
    public class ForemanController : Controller
    {
        #region Work centers

        /// <summary>
        /// Gets a list of work centers available to foreman
        /// </summary>
        /// <returns>Returns an array of available work centers</returns>
        [HttpPost("workCenters")]
        public WorkCenterCard[] GetWorkCenters([FromServices] ForemanDataProvider foremanDataProvider,
            [FromServices] ICurrentUserProvider currentUserProvider)
        {
            var currentUserSid = currentUserProvider.GetCurrentUserSid();
            // The false flag asks for all of the foreman's work centers, not just those with open
            // shifts, and no id filter is given.
            return foremanDataProvider.GetWorkCentersCards(currentUserSid, false).ToArray();
        }

        /// <summary>
        /// Gets a list of work centers with open shifts available to foreman
        /// </summary>
        /// <param name="workCenterIds">List of work center Ids to get</param>
        /// <returns>Returns an array of available work centers</returns>
        [HttpPost("workCenters/withOpenShifts")]
        public WorkCenterCard[] GetWorkCentersWithOpenShifts([FromBody] long[] workCenterIds,
            [FromServices] ForemanDataProvider foremanDataProvider,
            [FromServices] ICurrentUserProvider currentUserProvider)
        {
            var currentUserSid = currentUserProvider.GetCurrentUserSid();
            // The true flag keeps only work centers with open shifts, further limited to the given
            // ids.
            return foremanDataProvider.GetWorkCentersCards(currentUserSid, true, workCenterIds).ToArray();
        }

        /// <summary>
        /// Gets a list of work centers available to foreman for shifts
        /// </summary>
        [HttpPost("workCenters/availableForShifts")]
        public WorkCenterCard[] GetWorkCentersAvailableForShifts([FromBody] long[] workCenterIds,
            [FromServices] ForemanDataProvider foremanDataProvider,
            [FromServices] ICurrentUserProvider currentUserProvider)
        {
            var currentUserSid = currentUserProvider.GetCurrentUserSid();
            // The given ids narrow which of the foreman's work centers are checked for shift
            // availability.
            return foremanDataProvider.GetAvailableWorkCentersForShifts(currentUserSid, workCenterIds).ToArray();
        }

        /// <summary>
        /// Returns card for selected work center
        /// </summary>
        /// <returns>Returns a card</returns>
        [HttpGet("workCenters/{workCenterId}")]
        public WorkCenterCard GetWorkCenter(long workCenterId,
            [FromServices] ForemanDataProvider foremanDataProvider,
            [FromServices] ICurrentUserProvider currentUserProvider)
        {
            var currentUserSid = currentUserProvider.GetCurrentUserSid();
            // The card is looked up on behalf of the current user, so the result depends on that
            // user's access to this work center.
            return foremanDataProvider.GetWorkCenterCard(currentUserSid, workCenterId);
        }

        [HttpGet("workCenters/{workCenterId}/mechanics")]
        public PersonnelWithPositionInfoDto[] GetMechanics(long workCenterId,
            [FromServices] ForemanDataProvider foremanDataProvider,
            [FromServices] ICurrentUserProvider currentUserProvider)
        {
            var currentUserSid = currentUserProvider.GetCurrentUserSid();
            // Mechanics are looked up for the work center on behalf of the current user.
            return foremanDataProvider.GetMechanics(currentUserSid, workCenterId);
        }

        #endregion

        #region Operators

        /// <summary>
        /// Gets a list of operators available to foreman
        /// </summary>
        /// <returns>Returns an array of available operators</returns>
        [HttpPost("operators")]
        public OperatorCard[] GetOperators([FromBody] long[] operatorIds,
            [FromServices] ForemanDataProvider foremanDataProvider,
            [FromServices] ICurrentUserProvider currentUserProvider)
        {
            var currentUserSid = currentUserProvider.GetCurrentUserSid();
            // The given operator ids filter the operators visible to the current user.
            return foremanDataProvider.GetOperatorsCards(currentUserSid, operatorIds).ToArray();
        }

        [HttpGet("operators/{operatorId}")]
        public OperatorCard GetOperator(long operatorId,
            [FromServices] ForemanDataProvider foremanDataProvider,
            [FromServices] ICurrentUserProvider currentUserProvider)
        {
            var currentUserSid = currentUserProvider.GetCurrentUserSid();
            // The operator card is looked up on behalf of the current user.
            return foremanDataProvider.GetOperatorCard(currentUserSid, operatorId);
        }

        /// <summary>
        /// Gets a list of operators available to foreman for a shift
        /// </summary>
        /// <returns>Returns an array of available operators</returns>
        [HttpGet("operators/availableForShift")]
        public PersonnelWithPositionInfoDto[] GetAvailableOperatorsForShift(
            [FromServices] ForemanDataProvider foremanDataProvider,
            [FromServices] ICurrentUserProvider currentUserProvider)
        {
            var currentUserSid = currentUserProvider.GetCurrentUserSid();
            // This overload takes no work center and returns operators available for a shift
            // across the foreman's scope.
            return foremanDataProvider.GetAvailableOperatorsForShift(currentUserSid);
        }

        [HttpGet("workCenters/{workCenterId}/operators/availableForShift")]
        public PersonnelWithPositionInfoDto[] GetAvailableOperatorsForShiftForWorkCenter(long workCenterId,
            [FromServices] ForemanDataProvider foremanDataProvider,
            [FromServices] ICurrentUserProvider currentUserProvider)
        {
            var currentUserSid = currentUserProvider.GetCurrentUserSid();
            // This overload limits the operators available for a shift to the given work center.
            return foremanDataProvider.GetAvailableOperatorsForShift(currentUserSid, workCenterId);
        }

        /// <summary>
        /// Returns available work centers for selected operator
        /// </summary>
        [HttpGet("operators/{operatorId}/workCenters/availableForShift")]
        public WorkCenterCard[] GetAvailableWorkCentersForOperatorShift(long operatorId,
            [FromServices] ForemanDataProvider foremanDataProvider,
            [FromServices] ICurrentUserProvider currentUserProvider)
        {
            var currentUserSid = currentUserProvider.GetCurrentUserSid();
            // Work centers are computed for the chosen operator within what the current user can
            // see.
            return foremanDataProvider.GetAvailableWorkCentersForOperatorShift(currentUserSid, operatorId).ToArray();
        }

        #endregion
    }
}
