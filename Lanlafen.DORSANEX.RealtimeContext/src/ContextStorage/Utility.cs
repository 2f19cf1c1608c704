using Lanlafen.DORSANEX.RealtimeContext.JsonDynamicTree;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Lanlafen.DORSANEX.RealtimeContext.ContextStorage;

public static class Utility
{
   internal static bool CellIdValid(string cellId)
   {
      return !String.IsNullOrEmpty(cellId);
   }

   internal static string[] NormalizedPath(string rootNodeName, string pathStr)
   {
      // Example: root "a" with "/x//y/" gives ["a", "x", "y"]; empty segments are dropped.
      return (pathStr ?? string.Empty).Split('/', StringSplitOptions.RemoveEmptyEntries).Prepend(rootNodeName).ToArray();
   }

   internal static Outcome PrepareTargetNodeForMerge(string[] path, ref StorageNode subtreeToMerge, bool forceCreateMissingNodes, out List<StorageNode> existedPathNodes, ref StorageNode targetNode, out string targetNodePath )
   {
      existedPathNodes = new List<StorageNode>();
      // On failure existedPathNodes still holds the longest prefix of the path that was found.
      var result = targetNode.FindSubNode(path, ref existedPathNodes);

      if (existedPathNodes.Count > 0)
      {
         targetNode = existedPathNodes[^1];
         targetNodePath = existedPathNodes[0].Name;
         for (var i = 1; i < existedPathNodes.Count; i++)
            targetNodePath = existedPathNodes[i].BuildFullName(targetNodePath); // we must be sure building of path is always the same way as notification does it
      }
      else
      {
         targetNodePath = targetNode.Name;
      }

      // operation assumes to insert new elements:
      // start a new structure at a given node and return it back transparently as a node we looked for.
      if (result == Outcome.FindNodeNeedNext && forceCreateMissingNodes)
      {
         // Reset so the loop runs; any failure from ObjectNode.Create stops it and is returned as
         // is.
         result = Outcome.Success; // ensure RESET, all other cases must not be Success, return immediately from loop
         var i = path.Length - 1;  // searched node index
         // Wraps the subtree in one new object per missing segment, innermost first. Example: path
         // [root, a, b] with only root existing wraps it in "b" then "a".
         while (result == Outcome.Success && existedPathNodes.Count <= i--)
         {
            result = ObjectNode.Create(path[i], new Dictionary<string, StorageNode>() { { subtreeToMerge.Name, subtreeToMerge } }, ref subtreeToMerge);
         }
      }

      return result;
   }

   /// <summary>
   /// Registers subtree changes on the existing parent nodes of a merge target.
   /// </summary>
   internal static void EnsureParentNodesNotified(MergeContext ctx, List<StorageNode> existedNodes)
   {
      // Ancestors are marked only if the merge changed something and the target is below the root;
      // the target itself was notified by the merge.
      if (ctx.ChangesRegistered > 0 && existedNodes.Count > 1)
      {
         string parentChildName = null;
         for (var i = 0; i < existedNodes.Count - 1; i++) // start from root and skip last node
         {
            var node = existedNodes[i];
            // Names accumulate from the root so each ancestor's key matches the full path form
            // used elsewhere.
            parentChildName = (i == 0) ? node.Name : node.BuildFullName(parentChildName);
            node.RegisterChange(ctx, ChangeKind.Subtree, parentChildName);
         }
      }
   }


   /// <summary>
   /// A failed path lookup maps to 404; lock failure maps to 423 Locked.
   /// </summary>
   public static HttpStatusCode OutcomeToStatusCode(this Outcome outcome)
   {
      return outcome switch
      {
         Outcome.Success => HttpStatusCode.OK,

         Outcome.CellNotFound     => HttpStatusCode.NotFound,
         Outcome.CellAlreadyExists => HttpStatusCode.Conflict,
         Outcome.InvalidCellId     => HttpStatusCode.BadRequest,
         Outcome.CellAcquireLockFailed => HttpStatusCode.Locked,
         Outcome.InvalidNodeValueType  => HttpStatusCode.InternalServerError,
         Outcome.InvalidSubNodeName    => HttpStatusCode.BadRequest,
         Outcome.MergeNodeClassMismatch => HttpStatusCode.InternalServerError,
         Outcome.FindNodeNeedNext       => HttpStatusCode.NotFound,
         Outcome.FindNodeNameMismatch   => HttpStatusCode.NotFound,
         Outcome.FindNodeError          => HttpStatusCode.InternalServerError,
         Outcome.MalformedJson          => HttpStatusCode.BadRequest,
         _ => HttpStatusCode.InternalServerError
      };
   }
}
