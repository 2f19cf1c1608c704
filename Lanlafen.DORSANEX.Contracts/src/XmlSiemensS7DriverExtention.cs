using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Расширение драйвера Siemens S7 для устройства.
/// </summary>
[XmlType("siemensS7")]
public class XmlSiemensS7DriverExtention
{
	/// <summary>
	/// TSAP-источник доступа к ЧПУ-устройству.
	/// </summary>
	[XmlIgnore]
	public ushort? NckTsapSrc { get; set; }

	/// <summary>
	/// TSAP-получатель доступа к ЧПУ-устройству.
	/// </summary>
	[XmlIgnore]
	public ushort? NckTsapDst { get; set; }

	/// <summary>
	/// TSAPы для обмена данными с NCK на устройстве.
	/// </summary>
	/// <remarks>
	/// Два шестнадцатеричных значения через запятую.
	/// </remarks>
	[XmlAttribute("nck")]
	public string Nck
	{
		get
		{
			if (!NckTsapSrc.HasValue || !NckTsapDst.HasValue)
				return null;
			// Each half is four lowercase hex digits, e.g. 0x102 and 0x201 give "0102,0201"; null
			// unless both halves are set.
			return $"{NckTsapSrc.Value:x4},{NckTsapDst.Value:x4}";
		}
		set
		{
			// Null or empty clears both halves, so the attribute is omitted on write.
			if (string.IsNullOrEmpty(value))
			{
				NckTsapSrc = null;
				NckTsapDst = null;
				return;
			}
			// Expects exactly two comma-separated hex values; fewer throws, extra parts are
			// ignored.
			var values = value.Split(',');
			NckTsapSrc = ushort.Parse(values[0], System.Globalization.NumberStyles.HexNumber);
			NckTsapDst = ushort.Parse(values[1], System.Globalization.NumberStyles.HexNumber);
		}
	}

	/// <summary>
	/// TSAP-источник доступа к PLC-устройству.
	/// </summary>
	[XmlIgnore]
	public ushort? BlockTsapSrc { get; set; }

	/// <summary>
	/// TSAP-получатель доступа к PLC-устройству.
	/// </summary>
	[XmlIgnore]
	public ushort? BlockTsapDst { get; set; }

	/// <summary>
	/// TSAPы для обмена данными с Block на устройстве.
	/// </summary>
	/// <remarks>
	/// <seealso cref="Nck"/>
	/// </remarks>
	[XmlAttribute("Block")]
	public string Block
	{
		get
		{
			if (!BlockTsapSrc.HasValue || !BlockTsapDst.HasValue)
				return null;
			// Same "xxxx,yyyy" hex format as Nck, e.g. 0x301 and 0x10 give "0301,0010".
			return $"{BlockTsapSrc.Value:x4},{BlockTsapDst.Value:x4}";
		}
		set
		{
			if (string.IsNullOrEmpty(value))
			{
				BlockTsapSrc = null;
				BlockTsapDst = null;
				return;
			}
			// Same parsing rules as Nck: two hex parts, fewer throws.
			var values = value.Split(',');
			BlockTsapSrc = ushort.Parse(values[0], System.Globalization.NumberStyles.HexNumber);
			BlockTsapDst = ushort.Parse(values[1], System.Globalization.NumberStyles.HexNumber);
		}
	}

	/// <summary>
	/// A flag whether a driver has to use the tool catalogue or not.
	/// </summary>
	[XmlAttribute("toolCatalogue")]
	public bool UseToolCatalogue { get; set; }
}
