using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// представление записи об управляющей программе в истории.
	/// </summary>
	public class ProgramModuleHistoryItem : HistoryItemWithOwnerModel
	{
		/// <summary>
		/// Gets Id карты программы или подпрограммы.
		/// </summary>
		/// <value>Id карты программы или подпрограммы.</value>
		public long ProgramId { get; set; }

		#region get

		/// <summary>
		/// Gets or sets department of program to which this item related.
		/// </summary>
		public string Department { get; set; }

		/// <summary>
		/// ProgramModuleHistoryItem (file name for some fields).
		/// </summary>
		public string FileName { get; set; }

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="ProgramModuleHistoryItem"/> class.
		/// </summary>
		/// <param name="entity">запись истории об управляющей програмие.</param>
		/// <param name="author">автор записи.</param>
		/// <param name="itemType">тип записи истории.</param>
		/// <param name="fieldName">название свойства, изменение которого зафиксировано в истории.</param>
		/// <param name="fieldNameTitle">локализованное название свойства, изменение которого зафиксировано в истории.</param>
		/// <param name="displayValue">представление свойства, которое будет отображено в таблице истории.</param>
		/// <param name="displayOldValue">представление старого значения свойства, которое будет отображено в таблице истории.</param>
		/// <param name="additionalData">дополнительные данные, например для отображения связанных объектов как локализованной строки.</param>
		/// <param name="owner">модель родительского объекта записи.</param>
		/// <param name="ownerType">тип родителя записи.</param>
		public ProgramModuleHistoryItem(HistoryItem entity, UserModel author, HistoryItemType itemType, string fieldName,
			string fieldNameTitle, string displayValue, string displayOldValue, string additionalData,
			DorsanexDomainObjectModel owner, HistoryOwner ownerType) 
		: base(entity.Id, author, entity.TimeStamp, itemType, fieldName, fieldNameTitle, displayValue, displayOldValue,
			  additionalData, owner, ownerType)
		{
			// Program id, department and file name come from the history entry's owner type; an
			// unknown owner leaves ProgramId at 0 and the strings null.
			var item = entity.Owner;
			switch (item)
			{
				case ReferenceBookOfControlPrograms controlProgram:
					ProgramId = controlProgram.Id;
					Department = controlProgram.Department?.Path;
					break;
				// A version takes the id and department of its parent program, so history rows for
				// all versions group under one program.
				case VersionOfControlProgram versionOfControlProgram:
					ProgramId = versionOfControlProgram.ControlProgram.Id;
					Department = versionOfControlProgram.ControlProgram.Department?.Path;
					FileName = versionOfControlProgram.FileName;
					break;
				// Subprograms carry no department here, so Department stays null for them.
				case ReferenceBookOfSubprograms subprogram:
					ProgramId = subprogram.Id;
					break;
				case SubprogramVersion subprogram:
					ProgramId = subprogram.Subprogram.Id;
					FileName = subprogram.FileName;
					break;
				default:
					return;
			}
		}
	}
}
