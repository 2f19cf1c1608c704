namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Layout of value for interface or internal data representation of history item.
    /// </summary>
    public enum HistoryItemValueType : byte
    {
        Byte,
        Int16,
        Int32,
        Int64,
        UInt16,
        UInt32,
        UInt64,
        Single,
        Double,
        Decimal,
        TimeSpan,
        DateTime,
        Guid,
        ByteArray,
        String,
        Entity,
        Enum,
        DateTimeOffset,
        DateTimeOffsetNullable,
        Int32Nullable,
        Boolean
    }
}
