/*
 * Read-only view of one magazine place: the tool held, place and magazine numbers, raw position
 * text, and special, fixed, locked and reserved flags. It is covariant in its tool type.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain.Tools
{
    public interface IMagazinePlaceBase<out T> where T : IToolInfoBase
    {
        T ToolInfo { get; }
        ushort PositionInMagazine { get; }
        ushort MagazineNumber { get; }
        string RawPosition { get; }
        bool IsSpecialTool { get; }
        bool IsFixed { get; }
        bool IsLocked { get; }
        bool IsReserved { get; }
        bool IsLockedAbove { get; }
        bool IsLockedBelow { get; }
        bool IsLockedLeft { get; }
        bool IsLockedRight { get; }
        string S1Function { get; }
        string S2Function { get; }
    }
}
