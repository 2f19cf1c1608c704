using DORSANEX.Core.Contracts;
using System;
using Lanlafen.Orm;

namespace DORSANEX.ToolManagement.Domain
{
	/// <summary>
	/// Файл, прикрепленный к свойству типа инструмента. Физически хранится в FileStorage, настоящая сущность - 
	/// ссылка на сущность FileStorage, где хранится физически файл. Ссылка находится в поле FileStorage
	/// </summary>
	[HierarchyRoot]
	public class TooTypeComponentFile : Entity, IIdContainer
	{
		/// <summary>
		/// Идентификатор файла
		/// </summary>
		[Field, Key]
		public long Id { get; private set; }


		
		#region VersionId
		/// <summary>
		/// Поле для оптимистических блокировок
		/// </summary>
		[Field]
		[Version]
		public int VersionId { get; private set; }

		#endregion


		#region Owner
		/// <summary>
		/// Владелец
		/// </summary>
		[Field]
		public ToolTypeComponent Owner { get; set; }
		#endregion

		
		#region Order
		/// <summary>
		/// Порядковый номер в списке
		/// </summary>
		[Field]
		public int Order { get; set; }
		#endregion

		#region FileStorage
		/// <summary>
		/// Запись о файле
		/// </summary>
		[Field, Association(OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
        public FileStorage FileStorage { get; set; }
        #endregion

		/// <summary>
		/// DataObjects.Net entities are bound to a session on creation, so this record exists only
		/// inside the given session and is saved with it. Id and VersionId are assigned by the ORM,
		/// never by callers.
		/// </summary>
		public TooTypeComponentFile(Session session) : base(session)
		{
		}
    }
}
