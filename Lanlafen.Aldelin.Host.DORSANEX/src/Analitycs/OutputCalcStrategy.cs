using System.ComponentModel.DataAnnotations;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs;

/// <summary>
/// Chooses the source the output figure is calculated from; the numbers 0 to 3 must stay fixed.
/// </summary>
public enum OutputCalcStrategy
{
	/// <summary>
	///Выработка по выпуску в работах
	/// </summary>
	[Display(Description = "Рассчитать по выпуску в работах")]
	ByJobOutput = 0,

	/// <summary>
	/// Выработка по фидрейту
	/// </summary>
	[Display(Description = "Рассчитать по фидрейтам станка")]
	ByMachineFeedrate = 1,

	/// <summary>
	/// Выработка по статистике станка
	/// </summary>
	[Display(Description = "Рассчитать по статистике станка")]
	ByMachineStatistic = 2,

	/// <summary>
	/// Выработка по взвешиванию
	/// </summary>
	[Display(Description = "Рассчитать по взвешиванию")]
	ByCount = 3

}
