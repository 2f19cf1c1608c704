/*
 * Stores and reads each work center's custom JSON under the customData node of a context storage
 * cell, whose id is the work center id as text. An update first tries to create the context;
 * otherwise it clears the node and writes it again. Storage outcomes are mapped to HTTP status
 * codes.
 */
using System;
using System.Net;
using Lanlafen.DORSANEX.RealtimeContext.ContextStorage;
using Lanlafen.DORSANEX.RealtimeContext.JsonDynamicTree;

namespace Lanlafen.DORSANEX.Host
{
	public class WorkCenterContextService : IWorkCenterContextService
	{
		private const string RelativeNodePath = "customData";
		private readonly IContextStorageService contextStorageService;
		
		private static string BuildCellId(long workCenterId)
		{
			// Interning makes equal ids share one string instance, so id 42 always yields the same
			// "42" object.
			return string.Intern(workCenterId.ToString());
		}

		public HttpStatusCode UpdateWorkCenterCustomData(long workCenterId, string customDataJson,
			out MergeRuleViolation[] warnings)
		{
			// Warnings start empty, so the out value is set even when creation succeeds or
			// deletion fails.
			warnings = Array.Empty<MergeRuleViolation>();
			var cellId = BuildCellId(workCenterId);
			// A newly created context already holds the custom data; otherwise, an existing
			// context included, the replace below runs and reports its own status.
			var outcome = contextStorageService.CreateContext(cellId, customDataJson, RelativeNodePath);
			if (outcome == Outcome.Created)
				return outcome.OutcomeToStatusCode();
			// The deletion result only decides whether the put below runs. NotFound counts as
			// success, because there may be no old node to remove.
			outcome = contextStorageService.DeleteSubtree(cellId, @"{""customData"":null}",
				out _);
			outcome = outcome == Outcome.Success || outcome == Outcome.NotFound
				? contextStorageService.PutSubtree(cellId, customDataJson, RelativeNodePath, ref warnings)
				: outcome;
			return outcome.OutcomeToStatusCode();
		}

		public object GetCustomData(long workCenterId)
		{
			var cellId = BuildCellId(workCenterId);
			var outcome = contextStorageService.GetSubtree(cellId, RelativeNodePath, out var subtreeJson);
			// Any outcome other than Success, including a missing cell or node, yields null and no
			// error.
			if (outcome != Outcome.Success)
				return null;
			return subtreeJson;
		}

		public WorkCenterContextService(IContextStorageService contextStorageService)
		{
			this.contextStorageService = contextStorageService;
		}
	}
}
