/*
 * Describes a set of tags, and how they are to be applied, as a tagCollection in the common
 * namespace. TagCollectionXml stores the tags as repeated tag elements plus an updateMethod
 * attribute that defaults to Put. TagXml holds one tag's name, text, icon and color.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport;

[XmlType("tagCollection", Namespace = "http://x-tensive.com/dorsanex/common")]
public class TagCollectionXml
{
	private TagXml[]? innerList;

	[XmlElement("tag", typeof(TagXml))]
	public TagXml[] InnerList
	{
		// A null array, whether set explicitly or never filled, is replaced by a shared empty
		// array on first read, so callers never receive null.
		get => innerList ??= Array.Empty<TagXml>();
		set => innerList = value;
	}

	[XmlAttribute("updateMethod")]
	public ObjectUpdateMethod UpdateMethod { get; set; } = ObjectUpdateMethod.Put;

	/// <summary>
	/// ToArray copies the sequence, so later changes to the source do not reach this collection.
	/// </summary>
	public TagCollectionXml(IEnumerable<TagXml> tags) =>
		innerList = tags.ToArray();

	/// <summary>
	/// Parameterless constructor for XmlSerializer; starts with zero tags.
	/// </summary>
	public TagCollectionXml()
		: this(Array.Empty<TagXml>()) { }
}

[XmlType("tag", Namespace = "http://x-tensive.com/dorsanex/common")]
public class TagXml
{
	[XmlAttribute("name")]
	public string? Name { get; set; }

	[XmlAttribute("text")]
	public string? Text { get; set; }

	[XmlAttribute("icon")]
	public string? Icon { get; set; }

	[XmlAttribute("color")]
	public string? Color { get; set; }
}
