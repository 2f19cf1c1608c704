/*
 * Records one span of time in which a server was in a given status type, persisted as a journal
 * entry and indexed on its start and end dates for range lookups. The parameterless constructor
 * assigns nothing, so the server, type and dates are all filled in through the public setters.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using DORSANEX.Core.ImportExport;
using Lanlafen.Orm.Validation;
using Swashbuckle.AspNetCore.Annotations;
using Newtonsoft.Json;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	[HierarchyRoot]
	[Title("title_serverStatusRecord")]
	[Index("StartDate", "EndDate")]
	public class ServerStatusRecord : JournalBase
	{

		/// <summary>
		/// Сервер.
		/// </summary>
		[Field]
		[NotNullConstraint]
		[Title("title_server")]
		[Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade)]
		public Server Server
		{
			// Server must be non-null on validation; deleting the server also removes
			// its status records.
			get { return GetFieldValue<Server>(nameof(Server)); }
			set { SetFieldValue(nameof(Server), value); }
		}

		/// <summary>
		/// ServerStatusType.
		/// </summary>
		[Field]
		[Title("title_type")]
		public global::Lanlafen.DORSANEX.Contracts.ServerStatusType Type
		{
			get { return GetFieldValue<global::Lanlafen.DORSANEX.Contracts.ServerStatusType>(nameof(Type)); }
			set { SetFieldValue(nameof(Type), value); }
		}

		[Field]
		[Title("title_startDate")]
		public DateTimeOffset StartDate
		{
			get { return GetFieldValue<DateTimeOffset>(nameof(StartDate)); }
			set { SetFieldValue(nameof(StartDate), value); }
		}

		[Field]
		[Title("title_endDate")]
		public DateTimeOffset? EndDate
		{
			// The end date is nullable, so a span can be stored before its end is known, while the
			// start date must always hold a value.
			get { return GetFieldValue<DateTimeOffset?>(nameof(EndDate)); }
			set { SetFieldValue(nameof(EndDate), value); }
		}


		public ServerStatusRecord()
		{
		}
	}
}
