/*
 * View of a subprogram that holds its program and processing types as nested models, along with an
 * active flag and the linked control programs.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface ISubprogramModel : IModelWithId
	{
		string Name { get; set; }
		ControlProgramTypeBaseViewModel ProgramType { get; set; }
		ProcessingTypeBaseViewModel ProcessingType { get; set; }
		string Category { get; set; }
		string Comment { get; set; }
		bool Active { get; set; }
		IdNameModel[] LinkedControlPrograms { get; set; }
	}
}
