using DORSANEX.Adapter.Dto;
using Lanlafen.DORSANEX.Common;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Names the KPI tags whose ids are user ids (operators, foremen) after the users.
	/// </summary>
	public class UsersAsTargsProvider
	{
		private readonly IUserStore userStore;

		/// <summary>
		/// One tag per id that names a user, deleted users included (tags describe the past); other
		/// ids, 0 among them, get none.
		/// </summary>
		public IEnumerable<KpiTagInfo> GetUsersAsTags(long[] ids)
		{
			return ids
				.Where(id => id != 0)
				.Distinct()
				.Select(id => userStore.TryGetUserInfo(id, out var userInfo, true) ? new KpiTagInfo(id, userInfo.DisplayName) : null)
				.Where(tag => tag != null)
				.ToArray();
		}

		public UsersAsTargsProvider(IUserStore userStore)
		{
			this.userStore = userStore;
		}
	}
}
