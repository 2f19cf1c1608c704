/*
 * Indicator storage choices: None (0, no saving) and FileSystem (5).
 */
using System.ComponentModel.DataAnnotations;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum IndicatorStorageMode
{
	[Display(Description = "Без сохранения")]
	None = 0,
	[Display(Description = "В файловой системе")]
	FileSystem = 5,
}
