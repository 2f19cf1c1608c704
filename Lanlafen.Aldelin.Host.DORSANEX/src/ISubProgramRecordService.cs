/*
 * Creates subprogram records from NC subprogram events, closes them at an end date, and reads them
 * either as a query or mapped to a class type T.
 */
using System;
using System.Linq;
using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface ISubProgramRecordService
	{
		T Close<T>(long recordId, DateTimeOffset endDate) where T : class;
		T Create<T>(NCSubProgramEventInfo eventInfo) where T : class;
		IQueryable<SubProgramRecordModel> Get();
		T Get<T>(long id) where T : class;
	}
}
