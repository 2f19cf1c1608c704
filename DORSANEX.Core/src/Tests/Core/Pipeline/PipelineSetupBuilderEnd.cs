/*
 * Collects entry points keyed by message type once the first one is given, and Build wraps them in
 * a PipelineSetup.
 */
using System;
using System.Collections.Generic;

using DORSANEX.Core.Pipeline;
using DORSANEX.Core.Pipeline.Blocks;

namespace DORSANEX.Core.Tests.Core.Pipeline
{
	public class PipelineSetupBuilderEnd : PipelineSetupBuilder
	{
		private Dictionary<Type, IPipelineBlockTarget<object>> entries = new();

		internal PipelineSetupBuilderEnd(Type type, IPipelineBlockTarget<object> entry)
		{
			entries.Add(
				type ?? throw new ArgumentNullException(nameof(type)),
				entry ?? throw new ArgumentNullException(nameof(entries)));
		}

		/// <summary>
		/// Build passes the builder's own dictionary, so entry points added later also show through
		/// the returned setup's read-only view.
		/// </summary>
		public PipelineSetup Build()
			=> new PipelineSetup(entries);

		public override PipelineSetupBuilderEnd WithEntryPoint<TMessage>(IPipelineBlockTarget<TMessage> entry)
		{
			if (entry == null)
				throw new ArgumentNullException(nameof(entry));

			var messageType = typeof(TMessage);

			// Each message type may be registered only once; a second entry point for the same
			// type throws InvalidOperationException.
			if (entries.TryGetValue(messageType, out var _))
				throw new InvalidOperationException($"Entry point for message of type {messageType} already added");

			var endPoint = new PipelineEntryPoint<TMessage>(entry);
			
			entries.Add(messageType, endPoint);

			return this;
		}
	}
}
