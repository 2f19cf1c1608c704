/*
 * Builds XML export payloads for job lifecycle events, from start through detail, suspends,
 * overtime, production confirmation, postponement, end and removal.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IXmlExportJobDataProvider
{
	XmlExportJobDetail GetJobDetail(Job job, DateTimeOffset timestamp);

	XmlExportJobEnd GetJobEnd(Job job, DateTimeOffset timestamp);

	XmlExportJobStart GetJobStart(Job job);

	/// <summary>
	/// The production confirmation carries the reported quantity, the consumed components, a
	/// comment, the confirming user and the time.
	/// </summary>
	XmlExportJobProductionConfirm GetJobProductionConfirm(
		Job job,
		Quantity quantity,
		ComponentConsumptionDto[] componentConsumption,
		string comment,
		DorsanexUser user,
		DateTimeOffset timestamp);

	XmlExportJobOvertime GetJobOvertime(Job job);

	XmlExportJobSuspends GetJobSuspendPeriods(Job job);

	XmlExportJobPostpone GetJobPostpone(Job job, DorsanexUser user, DateTimeOffset timestamp, long postponeReasonId);

	/// <summary>
	/// Removal takes a job DTO rather than a Job entity.
	/// </summary>
	XmlExportJobRemove GetJobRemove(JobActionBaseDto.JobDto job, DorsanexUser user, DateTimeOffset timestamp);
}
