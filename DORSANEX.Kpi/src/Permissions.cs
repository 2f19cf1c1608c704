/*
 * Policy names that the KPI controllers pass to their Authorize attributes.
 */
namespace DORSANEX.Kpi
{

	public static class Permissions
	{
		public const string ManageKPI = "08871044-F6F3-4BF7-AF85-EB02DA2D76BA";
		public const string ViewKPI = "FE8E0B7E-A73A-4AE9-B3B8-09C2A8D3C825";
	}
}
