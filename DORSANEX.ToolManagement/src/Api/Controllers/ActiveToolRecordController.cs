/*
 * Exposes active tool records from the repository in three ways: one record by id, a grid page, or
 * the records of one work center that overlap any of several periods. GetRecords builds its period
 * condition as an expression tree at run time, so the repository query receives it as an ordinary
 * predicate.
 */
using System.Linq;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using DORSANEX.ToolManagement.Core.Services;
using DORSANEX.ToolManagement.Dto;
using Microsoft.AspNetCore.Mvc;
using PeriodDto = DORSANEX.ToolManagement.Dto.PeriodDto;

namespace DORSANEX.ToolManagement.Api.Controllers;

[ApiController]
[Route("api/[controller]")]
public class ActiveToolRecordController : ControllerBase
{
	private readonly IRepositoryBase<ActiveToolRecord, ActiveToolRecord> repository;

	public ActiveToolRecordController(IRepositoryBase<ActiveToolRecord, ActiveToolRecord> repository)
	{
		this.repository = repository;
	}

	[HttpGet("{id}")]
	public ActiveToolRecord Get(long id)
	{
		return this.repository.Get(id);
	}

	[HttpPost("records")]
	public ActiveToolRecord[] GetRecords([FromBody] ActiveToolRecordsFilter filter)
	{
		Expression expressionWhere = default;

		var parameter = Expression.Parameter(typeof(ActiveToolRecord));
		// With no periods the predicate falls back to constant true, so only the work-center
		// filter applies.
		if (filter.Periods.Any())
		{
			var startProperty = Expression.Property(parameter, "StartDate");
			var endProperty = Expression.Property(parameter, "EndDate");

			foreach (var p in filter.Periods)
			{
				// A record overlaps a period when it starts no later than the period end and
				// either has no end or ends no earlier than the period start. For example, a
				// record starting at 11:00 with no end matches a 10:00–12:00 period.
				var left = Expression.LessThanOrEqual(startProperty, Expression.Constant(p.End));
				var right = Expression.Or(
					Expression.Equal(endProperty, Expression.Constant(null)),
					Expression.GreaterThanOrEqual(endProperty,
						Expression.Convert(Expression.Constant(p.Start), endProperty.Type))
				);

				var conjunction = Expression.And(left, right);
				// Periods are joined with Or, so a record matching any single period is returned.
				expressionWhere = expressionWhere is null ? conjunction : Expression.Or(expressionWhere, conjunction);
			}
		}

		return this.repository.Get()
			.Where(r => r.WorkCenterId == filter.WorkCenterId)
			.Where(Expression.Lambda<Func<ActiveToolRecord, bool>>(expressionWhere ?? Expression.Constant(true), parameter))
			.ToArray();
	}

	[HttpPost("grid")]
	public GridRequestResult<ActiveToolRecord> GetGrid([FromBody] GridRequestOptions gridOptions)
	{
		return this.repository.Get().ToGridRequestResult(gridOptions);
	}
}
