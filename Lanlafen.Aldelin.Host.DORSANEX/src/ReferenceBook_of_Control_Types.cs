/*
 * A reference book DTO with a localized name, alongside the kinds of owner a media file can belong
 * to.
 */
using System.ComponentModel.DataAnnotations;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class ReferenceBook_of_Control_TypesDto : ReferenceBookDtoBase
	{
		[LocalizeString]
		[ReadOnlyWhen(typeof(bool), false, nameof(Self), nameof(IsBack))]
		public string Name { get; set; }
	}

	/// <summary>
	/// The members have implicit values starting at zero, so inserting a member shifts every later
	/// number.
	/// </summary>
	public enum MediaFileOwnerType
	{
		TechnologyStage,
		TechnologyVersion,
		MaintenanceJob,
		ProductionJob,
		DataInputTechnologyOperation,
		NCProgramTechnologyOperation,
		QualityControlTechnologyOperation,
		TextTechnologyOperation
	}
}
