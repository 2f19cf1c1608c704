/*
 * Handles the program file of one subprogram version: it lists active versions, reads the file as
 * a file model or as text, uploads either form, removes it, and clones, activates or deactivates
 * the version.
 */
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface ISubprogramVersionService
	{
		IQueryable<IdNameModel> GetActiveVersions();
		bool TryGetProgram(long versionId, out FileModel file);
		string GetProgramText(long versionId);
		void UploadProgram(long versionId, FileModel file);
		void UploadProgram(long versionId, string programText);
		void RemoveProgram(long versionId);
		SubprogramVersionViewModel Clone(long versionId);
		SubprogramVersionViewModel Activate(long versionId);
		SubprogramVersionViewModel Deactivate(long versionId);
		SubprogramVersionUseCase[] GetUseCases(long key);
	}
}
