/*
 * Adds the display text and version numbering to Technology. Both helpers read the Versions set,
 * so their results change as versions are added or removed.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
	using System.Linq;
	using Lanlafen.Orm;
	using Lanlafen.Orm.Weaving;
	using Lanlafen.Aldelin.Host.Base;
	using Lanlafen.Aldelin.Host.Security;

	public partial class Technology
	{
		protected override string AliveObjectToString()
		{
			return ResourceManager.GetString("technologyX", Name);
		}

		/// <summary>
		/// Returns the highest VersionNumber plus one, not the count. For example, versions 1, 2
		/// and 5 give 6. An empty set defaults to 0 and gives 1.
		/// </summary>
		public int GetNextVersionNumber()
		{
			return Versions.AsEnumerable().Select(x => x.VersionNumber).DefaultIfEmpty(0).Max() + 1;
		}

		/// <summary>
		/// Returns null when there are no versions.
		/// </summary>
		public TechnologyVersion GetLastVersion()
		{
			return Versions.OrderByDescending(c => c.VersionNumber).FirstOrDefault();
		}
	}
}
