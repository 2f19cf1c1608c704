/*
 * Imports subprograms and their versions from XML through create, update, upsert and remove
 * operations. The version calls have overloads that take the parent subprogram either by name or
 * as an entity.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface ISubprogramAndVersionTaskService
	{
		ReferenceBookOfSubprograms CreateSubprogram(SubprogramXml subprogramXml);
		ReferenceBookOfSubprograms CreateOrUpdateSubprogram(SubprogramXml subprogramXml);
		/// <summary>
		/// Takes a name separately from the XML, which identifies the subprogram to update.
		/// </summary>
		ReferenceBookOfSubprograms UpdateSubprogram(string name, SubprogramXml subprogramXml);
		void RemoveSubprogram(string subprogramName);

		SubprogramVersion CreateSubprogramVersion(SubprogramVersionXml subprogramVersionXml, string subprogramName);
		SubprogramVersion CreateSubprogramVersion(SubprogramVersionXml subprogramVersionXml, ReferenceBookOfSubprograms subprogram);
		SubprogramVersion CreateOrUpdateSubprogramVersion(SubprogramVersionXml subprogramVersionXml, string subprogramName);
		SubprogramVersion CreateOrUpdateSubprogramVersion(SubprogramVersionXml subprogramVersionXml, ReferenceBookOfSubprograms subprogram);
		/// <summary>
		/// Update and remove identify an existing version by its subprogram plus versionNumber,
		/// while the create and upsert calls take no number argument.
		/// </summary>
		SubprogramVersion UpdateSubprogramVersion(SubprogramVersionXml subprogramVersionXml, string subprogramName, int versionNumber);
		SubprogramVersion UpdateSubprogramVersion(SubprogramVersionXml subprogramVersionXml, ReferenceBookOfSubprograms subprogram, int versionNumber);
		void RemoveSubprogramVersion(string subprogramName, int versionNumber);
	}
}
