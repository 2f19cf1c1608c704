namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class ExcelReportPermission
	{
		/// <summary>
		/// The permission key is a fixed GUID string, so it has to match wherever the permission is
		/// stored or checked.
		/// </summary>
		public const string ManageReportTemplates = "A74765EA-D044-4692-A77F-A5957557AB11";
	}

	/// <summary>
	/// report template information
	/// </summary>
	public class ExcelReportTemplateModel
	{
		/// <summary>
		/// template identifier
		/// </summary>
		public long Id { get; set; }

		/// <summary>
		/// template name
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// template description
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// private folder  original file name
		/// </summary>
		public string FileName { get; set; }

		/// <summary>
		/// it has a private version
		/// </summary>
		public bool IsOverriden { get; set; }
	}
}
