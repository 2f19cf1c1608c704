using DORSANEX.Adapter.Dto;
using Lanlafen.DORSANEX.Common;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Keeps the user store passed in; the class has no other members.
	/// </summary>
	public class UsersAsTargsProvider
	{
		private readonly IUserStore userStore;

		public UsersAsTargsProvider(IUserStore userStore)
		{
			this.userStore = userStore;
		}
	}
}
