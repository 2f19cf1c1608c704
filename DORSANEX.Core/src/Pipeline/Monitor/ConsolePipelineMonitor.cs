/*
 * Writes one timestamped console line for each pipeline event on a block: accepted, processed,
 * warning, exception or terminated. Each line shows the block name, the message text with its hash
 * code, and a readable block type name built by GetTypeName. Array messages also show their
 * element count. The setup, group registration and parameterless overloads do nothing, and the
 * class holds no state between calls.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;

namespace DORSANEX.Core.Pipeline.Monitor
{
    public class ConsolePipelineMonitor : IPipelineMonitor, IPipelineEntryMonitor
    {
        public ConsolePipelineMonitor()
        {
        }

        public void MessageAccepted(BlockInfo blockInfo)
        {
            // An int[3] message adds "count: 3" to the line. A null message is not an Array, so it
            // takes the else branch and logs empty text and an empty hash code.
            if (blockInfo.Message is Array arr)
            {
                Console.WriteLine($"{DateTimeOffset.Now:yyyy.MM.dd HH:mm:ss:ffff}: ACCEPTED.\t\tBlock [{blockInfo.Name}], message [{blockInfo.Message} ({blockInfo.Message?.GetHashCode()})], count: {arr.Length}, block type: [{GetTypeName(blockInfo.BlockType)}]");
            }
            else
            {
                Console.WriteLine($"{DateTimeOffset.Now:yyyy.MM.dd HH:mm:ss:ffff}: ACCEPTED.\t\tBlock [{blockInfo.Name}], message [{blockInfo.Message} ({blockInfo.Message?.GetHashCode()})], block type: [{GetTypeName(blockInfo.BlockType)}]");
            }
        }

        public void MessageRaisedWarning(BlockInfo blockInfo, Exception exception)
        {
            // The full exception text and a dashed separator follow the header line, so multi-line
            // stack traces are visibly delimited in the console output.
            Console.WriteLine($"{DateTimeOffset.Now:yyyy.MM.dd HH:mm:ss:ffff}: WARNING.\tBlock [{blockInfo.Name}], message [{blockInfo.Message} ({blockInfo.Message?.GetHashCode()})], block type: [{GetTypeName(blockInfo.BlockType)}] \n{exception}\n----------------------------");
        }

        public void MessageProcessed(BlockInfo blockInfo)
        {
            if (blockInfo.Message is Array arr)
            {
                Console.WriteLine($"{DateTimeOffset.Now:yyyy.MM.dd HH:mm:ss:ffff}: PROCESSED.\tBlock [{blockInfo.Name}], message [{blockInfo.Message} ({blockInfo.Message?.GetHashCode()})], count: {arr.Length}, block type: [{GetTypeName(blockInfo.BlockType)}]");
            }
            else
            {
                Console.WriteLine($"{DateTimeOffset.Now:yyyy.MM.dd HH:mm:ss:ffff}: PROCESSED.\tBlock [{blockInfo.Name}], message [{blockInfo.Message} ({blockInfo.Message?.GetHashCode()})], block type: [{GetTypeName(blockInfo.BlockType)}]");
            }
        }

        public void MessageRaisedException(BlockInfo blockInfo, Exception exception)
        {
            Console.WriteLine($"{DateTimeOffset.Now:yyyy.MM.dd HH:mm:ss:ffff}: EXCEPTION.\tBlock [{blockInfo.Name}], message [{blockInfo.Message} ({blockInfo.Message?.GetHashCode()})], block type: [{GetTypeName(blockInfo.BlockType)}] \n{exception}\n----------------------------");
        }

        public void MessageTerminated(BlockInfo blockInfo)
        {
            Console.WriteLine($"{DateTimeOffset.Now:yyyy.MM.dd HH:mm:ss:ffff}: TERMINATED.\tBlock [{blockInfo.Name}], message [{blockInfo.Message} ({blockInfo.Message?.GetHashCode()})], block type: [{GetTypeName(blockInfo.BlockType)}]");
        }

        /// <summary>
        /// Converts a CLR generic name such as "List`1" into "List&lt;System.Int32&gt;" by
        /// replacing the backtick arity suffix with the full names of the type arguments. A
        /// non-generic type has zero arguments, so its name is returned unchanged.
        /// </summary>
        private string GetTypeName(Type type)
        {
            var types = type.GenericTypeArguments;
            string typesNames = String.Join(", ", types.Select(x => x.FullName));

            return type.Name.Replace($"`{types.Length}", $"<{typesNames}>");
        }

        public void CompleteSetup()
        {
        }

        public void RegisterBlockGroup(string groupName)
        {
        }

        /// <summary>
        /// These parameterless overloads receive no block information, so nothing is logged.
        /// </summary>
        public void MessageAccepted()
        {
        }

        public void MessageProcessed()
        {
        }
    }
}
