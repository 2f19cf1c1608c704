using System;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// представление записи в истории.
	/// </summary>
	public class HistoryItemWithOwnerModel : HistoryItemModel
	{
		/// <summary>
		/// Gets or sets тип родителя записи.
		/// </summary>
		public HistoryOwner OwnerType { get; set; }

		/// <summary>
		/// Gets родитель записи истории.
		/// </summary>
		public DorsanexDomainObjectModel Owner { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="HistoryItemWithOwnerModel"/> class.
		/// </summary>
		/// <param name="id">идентификатор записи.</param>
		/// <param name="author">автор записи.</param>
		/// <param name="timeStamp">отметка времени записи.</param>
		/// <param name="itemType">тип записи.</param>
		/// <param name="fieldName">имя изменившегося поля.</param>
		/// <param name="fieldNameTitle">локализованное имя изменившегося поля.</param>
		/// <param name="displayValue">представление, отображаемое в таблице истории для текущего значения поля.</param>
		/// <param name="displayOldValue">представление, отображаемое в таблице истории для старого значения поля.</param>
		/// <param name="additionalData">дополнительные данные, например для отображения связанных объектов как локализованной строки.</param>
		/// <param name="owner">модель родительского объекта записи.</param>
		/// <param name="ownerType">тип родителя записи.</param>
		public HistoryItemWithOwnerModel(long id, UserModel author, DateTimeOffset timeStamp,
			HistoryItemType itemType, string fieldName, string fieldNameTitle,
			string displayValue, string displayOldValue, string additionalData, DorsanexDomainObjectModel owner, HistoryOwner ownerType)
			:base(id, author, timeStamp, itemType, fieldName, fieldNameTitle, displayValue, displayOldValue, additionalData)
		{
			// Owner is set only here and has a private setter, so the parent model is fixed once
			// the item is built; OwnerType stays writable and can be changed after construction to
			// differ from the owner actually passed.
			Owner = owner;
			// No check ties ownerType to the runtime type of owner; a null owner is stored as is.
			OwnerType = ownerType;
		}
	}
}
