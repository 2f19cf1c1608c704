using DORSANEX.Core.Pipeline.Blocks;
using DORSANEX.Core.Pipeline.Monitor;

namespace DORSANEX.Core.Pipeline.Factory;

/// <summary>
/// Represents a factory for creating batch pipeline blocks.
/// </summary>
public class BatchPipelineBlockFactory
   {
       /// <summary>
       /// Represents the pipeline monitor.
       /// </summary>
       private readonly IPipelineMonitor monitor;

       /// <summary>
       /// Represents a factory for creating pipeline links.
       /// </summary>
       private readonly IPipelineLinkFactory linkFactory;

       /// <summary>
       /// Builds a batch pipeline block with the given name and batch size.
       /// </summary>
       public BatchPipelineBlock<TInput> Build<TInput>(string name, int count)
           => new (name, count, this.monitor, this.linkFactory);

       /// <summary>
       /// Initializes a new instance of the <see cref="BatchPipelineBlockFactory"/> class.
       /// </summary>
       public BatchPipelineBlockFactory(IPipelineMonitor monitor, IPipelineLinkFactory linkFactory)
       {
           // Stored without null checks, so a null monitor or link factory surfaces only when a
           // block built by this factory uses it. Every block from one factory shares these same
           // two instances.
           this.monitor = monitor;
           this.linkFactory = linkFactory;
       }
   }
