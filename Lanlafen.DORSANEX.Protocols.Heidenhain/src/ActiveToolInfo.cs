/*
 * Immutable record of the active tool's number, index, axis, length and radius, all set once in
 * the constructor, with radius defaulting to 0. ToString prints all five values, with length and
 * radius shown to three decimals, so a length of 12.5 prints as 12.500.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    public class ActiveToolInfo
    {
        public int ToolNumber { get; }
        public short ToolIndex { get; }
        public short AxisNumber { get; }
        public double ToolLength { get; }
        public double ToolRadius { get; }

        public ActiveToolInfo(int toolNumber, short toolIndex, short axisNumber, double toolLength,
            double toolRadius = 0)
        {
            ToolNumber = toolNumber;
            ToolIndex = toolIndex;
            AxisNumber = axisNumber;
            ToolLength = toolLength;
            ToolRadius = toolRadius;
        }

        public override string ToString() =>
            $"{nameof(ToolNumber)}: {ToolNumber}, {nameof(ToolIndex)}: {ToolIndex}, {nameof(AxisNumber)}: {AxisNumber}, {nameof(ToolLength)}: {ToolLength:0.000}, {nameof(ToolRadius)}: {ToolRadius:0.000}";
    }
}
