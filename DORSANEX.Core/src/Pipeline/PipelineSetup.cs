/*
 * Holds the map from message type to entry point target and exposes it through a
 * ReadOnlyDictionary wrapper over the caller's dictionary. A null dictionary throws
 * ArgumentNullException.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using DORSANEX.Core.Pipeline.Blocks;

namespace DORSANEX.Core.Pipeline
{

	public class PipelineSetup : IPipelineSetup
	{
		public IReadOnlyDictionary<Type, IPipelineBlockTarget<object>> EntryPoints { get; private set; }

		public PipelineSetup(Dictionary<Type, IPipelineBlockTarget<object>> entryPoints)
			=> EntryPoints = new ReadOnlyDictionary<Type, IPipelineBlockTarget<object>>(entryPoints ?? throw new ArgumentNullException(nameof(entryPoints)));
	}
}
