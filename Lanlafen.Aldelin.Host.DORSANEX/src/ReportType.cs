using System.ComponentModel.DataAnnotations;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Тип отчета
	/// </summary>
	public enum ReportType
	{
		/// <summary>
		/// Не определен
		/// </summary>
		[Display(Description = "Не определен")]
		Undefinded,

		/// <summary>
		/// Excel
		/// </summary>
		[Display(Description = "Excel")]
		Excel,


		/// <summary>
		/// Внешний
		/// </summary>
		[Display(Description = "Внешний отчет")]
		External
	}
}
