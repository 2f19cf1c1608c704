namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Модель версии УП-файла
	/// </summary>
	public class ControlProgramFileModel
	{
		/// <summary>
		/// Наименование УП
		/// </summary>
		public string ProgramName { get; }

		/// <summary>
		/// Текст УП приведенный к читабельному виду
		/// </summary>
		public string ProgramText { get; }

		/// <summary>
		/// Файл УП
		/// </summary>
		public FileModel File { get; }

		/// <summary>
		/// With no file attached, File is null and ProgramText is empty rather than null, so the
		/// text can be shown without a check.
		/// </summary>
		public ControlProgramFileModel(VersionOfControlProgram version)
		{
			ProgramName = version.ControlProgram.Name;
			File = version.File != null ? new FileModel(version.FileName, version.File.Data) : null;
			// The text is built from the file bytes using the version's own format, so the same
			// bytes may read differently under another format.
			ProgramText = File == null ? string.Empty :
				Lanlafen.DORSANEX.FileManager.DorsanexFileManager.GetHumanReadableText(File.ProgramData, version.FileFormat);
		}
	}
}
