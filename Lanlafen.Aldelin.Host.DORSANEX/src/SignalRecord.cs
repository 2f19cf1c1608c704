/*
 * Persists one named signal, with a description, received from a driver identified by a Guid, as a
 * journal record stamped with the time it arrived. The index on driver identifier and then date
 * lets one driver's signals be looked up in time order. The parameterless constructor sets
 * nothing, so callers assign every field.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Запись сигнала.
	/// </summary>
	[HierarchyRoot]
	[Title("title_signalRecord")]
	[Index("DriverIdentifier", "Date")]
	public sealed class SignalRecord : JournalBase
	{
		/// <summary>
		/// Идентификатор драйвера.
		/// </summary>
		[Field]
		[Title("title_driverIdentifier")]
		public Guid DriverIdentifier
		{
			get { return GetFieldValue<Guid>(nameof(DriverIdentifier)); }
			set { SetFieldValue(nameof(DriverIdentifier), value); }
		}

		/// <summary>
		/// Дата и время получения сигнала.
		/// </summary>
		[Field]
		[Title("title_date")]
		public DateTimeOffset Date
		{
			get { return GetFieldValue<DateTimeOffset>(nameof(Date)); }
			set { SetFieldValue(nameof(Date), value); }
		}

		/// <summary>
		/// Наименование сигнала.
		/// </summary>
		[Field]
		[Title("title_signal")]
		public string Name
		{
			get { return GetFieldValue<string>(nameof(Name)); }
			set { SetFieldValue(nameof(Name), value); }
		}

		/// <summary>
		/// Описание сигнала.
		/// </summary>
		[Field]
		[Title("title_description")]
		public string Description
		{
			get { return GetFieldValue<string>(nameof(Description)); }
			set { SetFieldValue(nameof(Description), value); }
		}


		public SignalRecord()
		{
		}
	}
}
