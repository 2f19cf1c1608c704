/*
 * Groups several tasks under one XML root. After XmlSerializer creates the object, Initialize
 * walks the tasks/task elements of its own element. It wraps each task's first child in a fresh
 * element, has the factory build a task from it, and stores the results in Tasks in document
 * order. WriteXml serializes each task with a serializer for its own type into a string, then
 * copies that text into a task element under tasks, in the same shape that Initialize reads.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using Microsoft.Extensions.DependencyInjection;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	[XmlRoot("multiline", Namespace = "http://x-tensive.com/dorsanex/task")]
	public class MultilineTaskXml : XmlTaskBase, IMultilineTask, IXmlSerializable
	{
		[XmlIgnore]
		public XmlTaskBase[] Tasks { get; set; }

		[XmlIgnore]
		public bool IgnoreErrors { get; set; }

		public override void Initialize(XElement? selfElement, XmlTaskFactory factory)
		{
			base.Initialize(selfElement, factory);
			// With no element, Tasks keeps whatever value it already had.
			if (selfElement == null)
			{
				return;
			}

			var list = new System.Collections.Generic.List<XmlTaskBase>();
			foreach (XElement element in selfElement.Elements(XName.Get("tasks", "http://x-tensive.com/dorsanex/task")).Elements(XName.Get("task", "http://x-tensive.com/dorsanex/task")))
			{
				// Only the first child of each task element is placed in the wrapper, so the
				// factory sees a single task element and any further children are not used.
				XElement xElement = new XElement(XName.Get("Lanlafen.DORSANEX.Task", "http://x-tensive.com/dorsanex/task"));
				xElement.Add(element.Elements().First());
				XmlTaskBase item = factory.CreateTask(xElement);
				list.Add(item);
			}

			Tasks = list.ToArray();
		}


		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			// Any reader position other than an element node throws.
			if (reader.NodeType != XmlNodeType.Element)
			{
				throw new InvalidOperationException();
			}
			var xml = reader.ReadInnerXml();

			XElement xElem = new XElement(XName.Get("root"));
			xElem.CreateWriter().WriteString(xml);
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("tasks", "http://x-tensive.com/dorsanex/task");
			foreach (var task in Tasks)
			{
				// A serializer per runtime type lets tasks of different classes share one list.
				var serializer = new XmlSerializer(task.GetType());

				XmlWriterSettings settings = new XmlWriterSettings
				{
					Encoding = new UnicodeEncoding(false, false), // no BOM in a .NET string
					Indent = true,
					OmitXmlDeclaration = true,
					CheckCharacters = false
				};
				using (StringWriter textWriter = new StringWriter())
				{
					using (XmlWriter xmlWriter = XmlWriter.Create(textWriter, settings))
					{
						serializer.Serialize(xmlWriter, task);
					}
					writer.WriteStartElement("task");
					XmlTaskHelper.WriteXmlTo(textWriter.ToString(), writer);
					writer.WriteEndElement();
				}
			}
			writer.WriteEndElement();

		}
	}
}
