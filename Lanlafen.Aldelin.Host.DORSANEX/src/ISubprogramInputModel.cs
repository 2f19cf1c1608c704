/*
 * Input for a subprogram that refers to its program and processing types by optional ids instead
 * of nested objects.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface ISubprogramInputModel: IIdContainer, IExtraFieldsModel
	{
		string Name { get; set; }
		long? ProgramTypeId { get; set; }
		long? ProcessingTypeId { get; set; }
		string Category { get; set; }
		string Comment { get; set; }
	}
}
