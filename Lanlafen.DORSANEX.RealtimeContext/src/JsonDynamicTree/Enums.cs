using System;

namespace Lanlafen.DORSANEX.RealtimeContext.JsonDynamicTree;

/// <summary>
/// JSON value type.
/// </summary>
public enum ValueType : byte
{
   /// <summary>
   /// JSON array.
   /// </summary>
   Array = byte.MinValue,

   /// <summary>
   /// JSON string.
   /// </summary>
   String = 1,

   /// <summary>
   /// JSON number.
   /// </summary>
   Number = 2,

   /// <summary>
   /// JSON boolean.
   /// </summary>
   Boolean = 3,

   /// <summary>
   /// JSON null.
   /// </summary>
   Null = 200,

   /// <summary>
   /// Unknown value type.
   /// </summary>
   Invalid = byte.MaxValue,
}

/// <summary>
/// Flags combine: one node can report e.g. Value | ValueType in a single change.
/// </summary>
[Flags]
public enum ChangeKind
{
   Nothing      = 0b0000_0000,
   Value        = 0b0000_0001,
   ChildAdded   = 0b0000_0010,
   ChildDeleted = 0b0000_0100,
   ValueType    = 0b0000_1000,
   Added        = 0b0001_0000,
   Deleted      = 0b0010_0000,
   /// <summary>
   /// Marks an ancestor whose descendants changed while the node itself did not.
   /// </summary>
   Subtree = 0b0100_0000
}

/// <summary>
/// Each public update mode is a fixed combination of these flags; a rule that is not set makes the
/// merge skip that kind of change and may record a warning.
/// </summary>
[Flags]
public enum MergeRules
{
   Nothing = 0b0000_0000,

   /// <summary>
   /// If set then new non-null (existing) nodes / values are set against nulls from source,
   /// otherwise nulls are simply skipped. 
   /// </summary>
   AllowOverwriteNulls = 0b0000_0001,

   /// <summary>
   /// If set then new values (of a same type) are set against existing (non-null) values on merge target,
   /// otherwise values from source are simply skipped. 
   /// </summary>
   AllowOverwriteValues = 0b0000_0010,

   /// <summary>
   /// If set then value type of existing nodes may be changed by merge source.
   /// </summary>
   AllowValueTypeChange = 0b0000_0100,
 
   /// <summary>
   /// If set then new nodes are appended to target. Otherwise skips new nodes from source.
   /// </summary>
   AllowSchemeAppend = 0b0000_1000,

   /// <summary>
   /// If set then scheme of existing nodes may be changed by merge source.
   /// </summary>
   AllowSchemeChange = 0b0001_0000,

   
   /// <summary>
   /// If set then target nodes specified by merge source are removed.
   /// </summary>
   AllowSchemeRemove = 0b0010_0000,

   /// <summary>
   /// On nulls force deleting properties / array items in output.
   /// </summary>
   NullCausesDeletion = 0b1000_0000,

   /// <summary>
   /// If set then nulls from merge source are not stored.
   /// </summary>
   DoNotStoreNulls = 0b0100_0000,

   /// <summary>
   /// Lets a merge target a path that does not exist yet by creating the intermediate objects
   /// first.
   /// </summary>
   ForceCreateMissingNodes = 0b1_0000_0000
}

/// <summary>
/// Success must stay zero; callers compare against it and default values rely on it.
/// </summary>
public enum Outcome
{
   Success,
   CellNotFound,
   CellAlreadyExists,
   InvalidCellId,
   CellAcquireLockFailed,
   InvalidNodeValueType,
   InvalidSubNodeName,
   MergeNodeClassMismatch,
   /// <summary>
   /// The path ran past the last existing node; with ForceCreateMissingNodes the missing part is
   /// created instead of failing.
   /// </summary>
   FindNodeNeedNext,
   FindNodeNameMismatch,
   FindNodeError,
   MalformedJson,
}
