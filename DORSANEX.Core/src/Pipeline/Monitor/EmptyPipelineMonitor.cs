/*
 * Implements each IPipelineMonitor member with an empty body, so setup, message and group
 * notifications are accepted and dropped. It can be passed wherever a monitor is required when no
 * reporting is wanted.
 */
using System;
using System.Collections.Concurrent;

namespace DORSANEX.Core.Pipeline.Monitor
{
	/// <summary>
	/// Pipeline monitor which does not do anything
	/// </summary>
	public class EmptyPipelineMonitor : IPipelineMonitor
	{
		public void CompleteSetup()
		{ }

		public void MessageAccepted(BlockInfo blockInfo)
		{ }

		public void MessageProcessed(BlockInfo blockInfo)
		{ }

		public void MessageRaisedException(BlockInfo blockInfo, Exception exception)
		{ }

		public void MessageRaisedWarning(BlockInfo blockInfo, Exception exception)
		{ }

		public void MessageTerminated(BlockInfo blockInfo)
		{ }

		public void RegisterBlockGroup(string groupName)
		{ }
	}
}
