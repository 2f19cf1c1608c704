using System;

namespace DORSANEX.Core.Pipeline.Monitor
{
	/// <summary>
	/// Represents a pipeline block
	/// </summary>
	public class BlockInfo
	{
		/// <summary>
		/// Block type
		/// </summary>
		public Type BlockType { get; }

		/// <summary>
		/// Name of the block as it is setup in a pipeline
		/// </summary>
		public string Name { get; }

		/// <summary>
		/// Group name of the pipeline. Can be null if pipeline is not a part of a group
		/// </summary>
		public string Group { get; }

		/// <summary>
		/// Message handled by the block
		/// </summary>
		public object Message { get; }

		public BlockInfo(object block, string name, object message, string group = null)
		{
			Name = name;
			Message = message;
			Group = group;

			// Throws NullReferenceException when block is null.
			BlockType = block.GetType();
		}
	}
}
