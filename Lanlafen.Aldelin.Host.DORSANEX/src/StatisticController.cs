/*
 * Serves equipment statistics from EquipmentStatisticService to holders of the ManageStatistics
 * permission. Driver counts are read as a property with no user context. The state and department
 * endpoints first take the current user's SID from ICurrentUserProvider, look up that user's
 * UserInfo in IUserStore, and pass it to the service, so those figures are computed for the
 * calling user. Each action is a single pass of this lookup followed by one service call, and no
 * state is kept between requests.
 */
using DORSANEX.Core.Security;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Demand(DORSANEXPermission.ManageStatistics)]
    [Route("api/[controller]")]
    public class StatisticController : Controller
    {
        /// <summary>
        /// Source of every figure this controller returns.
        /// </summary>
        private readonly EquipmentStatisticService equipmentStatisticService;
        /// <summary>
        /// Together with userStore, turns the current request's user SID into the UserInfo the
        /// service needs.
        /// </summary>
        private readonly ICurrentUserProvider userProvider;
        private readonly IUserStore userStore;

        /// <summary>
        /// Initializes a new instance of the <see cref="StatisticController"/> class.
        /// </summary>
        public StatisticController(EquipmentStatisticService equipmentStatisticService,
            ICurrentUserProvider userProvider,
            IUserStore userStore)
        {
            this.equipmentStatisticService = equipmentStatisticService;
            this.userProvider = userProvider;
            this.userStore = userStore;
        }

        /// <summary>
        /// Gets the drivers count.
        /// </summary>
        [HttpGet("getDriversCount")]
        public DriverCountersModel GetDriversCount()
        {
            // A property read with no user context, so every caller with the permission sees the
            // same counts.
            return this.equipmentStatisticService.DriverCount;
        }

        /// <summary>
        /// Gets the current state.
        /// </summary>
        [HttpGet("getCurrentState")]
        public long[] GetCurrentState()
        {
            string userSid = this.userProvider.GetCurrentUserSid();
            // The Boolean from TryGetUserInfoBySid is not checked; userInfo is passed on as the
            // store left it.
            this.userStore.TryGetUserInfoBySid(userSid, out UserInfo userInfo);
            return this.equipmentStatisticService.GetState(userInfo);
        }

        /// <summary>
        /// Gets the state in period.
        /// </summary>
        [HttpGet("getStateInPeriod")]
        public double[] GetStateInPeriod()
        {
            string userSid = this.userProvider.GetCurrentUserSid();
            this.userStore.TryGetUserInfoBySid(userSid, out UserInfo userInfo);
            // Same user lookup as GetCurrentState, but the service returns doubles for the period
            // figures.
            return this.equipmentStatisticService.GetStateInPeriod(userInfo);
        }

        /// <summary>
        /// Gets the department state details.
        /// </summary>
        /// <param name="departmentID">The department ID.</param>
        [HttpGet("getDepartmentStateDetails/{departmentID}")]
        public IEnumerable<DepartmentItemStat> GetDepartmentStateDetails(long departmentID)
        {
            string userSid = this.userProvider.GetCurrentUserSid();
            this.userStore.TryGetUserInfoBySid(userSid, out UserInfo userInfo);
            // departmentID comes from the route and is sent along with the caller's UserInfo.
            return equipmentStatisticService.GetDepartmentStateDetails(departmentID, userInfo);
        }

        /// <summary>
        /// Gets the department state in period details.
        /// </summary>
        /// <param name="departmentID">The department ID.</param>
        [HttpGet("getDepartmentStateInPeriodDetails/{departmentID}")]
        public IEnumerable<DepartmentItemStat> GetDepartmentStateInPeriodDetails(long departmentID)
        {
            string userSid = this.userProvider.GetCurrentUserSid();
            this.userStore.TryGetUserInfoBySid(userSid, out UserInfo userInfo);
            // Period variant of the department details, using the same user lookup and route id.
            return equipmentStatisticService.GetDepartmentStateInPeriodDetails(departmentID, userInfo);
        }
    }
}
