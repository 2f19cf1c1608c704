using System;
using Lanlafen.Orm;
using DORSANEX.Core.Contracts;
using Lanlafen.Orm.Model;

namespace DORSANEX.Kpi.Entities
{
	/// <summary>
	/// Атрибут основного показателя с уровнем
	/// </summary>
	[HierarchyRoot]
	public class ValueMetadata : Entity, IIdContainer
	{
		/// <summary>
		/// Индекс записи в таблице
		/// </summary>
		[Key]
		[Field]
		public long Id { get; set; }

		/// <summary>
		/// Признак общего показателя
		/// </summary>
		[Field]
		public bool IsGeneral { get; set; }

		/// <summary>
		/// Индекс сортировки для групп с одинаковым именем
		/// </summary>
		[Field]
		public int SortIndex { get; set; }

		/// <summary>
		/// Цвет
		/// </summary>
		[Field]
		public string Color { get; set; }

		/// <summary>
		/// Описание для ВУ
		/// </summary>
		[Field]
		public string Description { get; set; }

		/// <summary>
		/// Формат для ВУ
		/// </summary>
		[Field(DefaultValue = "F2", Nullable = false)]
		public string Format { get; set; }

		/// <summary>
		/// Пустой объект аттрибут
		/// </summary>
		public static ValueMetadata Empty(Session session)
    {
      // These values match the field defaults: not general, first in sort order, red, no
      // description and two decimal places.
      return new ValueMetadata(session) { IsGeneral = false, SortIndex = 0, Color = "red", Description = string.Empty, Format = "F2" };
    }


    /// <summary>
    /// Leaves Format at its declared default "F2"; the field is non-nullable, so it must not be set
    /// to null.
    /// </summary>
    public ValueMetadata(Session session) : base(session)
    {
    }
  }
}
