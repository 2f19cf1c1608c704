/*
 * Builds task objects from XML by mapping a root element's local name to a task type registered
 * beforehand through Register. CreateTask unwraps an optional Lanlafen.DORSANEX.Task wrapper and
 * deserialises the element into the mapped type. It then lets the task initialise itself with this
 * factory and copies any extensionData element in the task namespace as a string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace DORSANEX.Core.ImportExport
{
  public class XmlTaskFactory
  {
    private readonly Dictionary<string, Type> taskTypeMap = new Dictionary<string, Type>();

    public IServiceProvider ServiceProvider { get; private set; }

    public XmlTaskBase CreateTask(string xml)
    {
      var document = XDocument.Parse(xml);
      return CreateTask(document.Root);
    }

    public XmlTaskBase CreateTask(XElement rootXElement)
    {
      var taskType = typeof(object);
      if (rootXElement!=null) {
        if (rootXElement.Name.LocalName=="Lanlafen.DORSANEX.Task") {
          // The wrapper's first child element is the task; a wrapper with no child elements makes
          // First throw.
          rootXElement = rootXElement.Elements().First();
        }

        // Only the local name is matched, so namespaces do not tell task types apart.
        if (!taskTypeMap.TryGetValue(rootXElement.Name.LocalName, out taskType))
          throw new InvalidOperationException($"Unknown task type '{rootXElement.Name.LocalName}'");
      }

      var result = (XmlTaskBase) XmlTaskSerializer.Deserialize(taskType, rootXElement);
      result.Initialize(rootXElement, this);
      var extXElement = rootXElement.Elements(XName.Get("extensionData", "http://x-tensive.com/dorsanex/task")).FirstOrDefault();
      if (extXElement!=null)
        result.ExtensionData = extXElement.ToString(SaveOptions.OmitDuplicateNamespaces);
      return result;
    }

    /// <summary>
    /// Accepts only concrete XmlTaskBase types. The name comes from XmlRoot's ElementName, or else
    /// from XmlType's TypeName. Registering the same name twice throws from Dictionary.Add.
    /// </summary>
    public bool Register(Type taskType)
    {
      if (!typeof(XmlTaskBase).IsAssignableFrom(taskType) || taskType.IsAbstract)
        return false;

      var attrs = taskType.GetCustomAttributes(typeof(XmlRootAttribute), false);
      var attrs2 = taskType.GetCustomAttributes(typeof(XmlTypeAttribute), false);
      string name = null;
      if (attrs.Length > 0) {
        name = (attrs[0] as XmlRootAttribute)?.ElementName;
      } else if (attrs2.Length > 0) {
        name = (attrs2[0] as XmlTypeAttribute)?.TypeName;
      }
      
      if (name != null)
        taskTypeMap.Add(name, taskType);
      
      return name != null;
    }

    public bool Register<T>() where T : XmlTaskBase
    {
      return Register(typeof(T));
    }

    public XmlTaskFactory(IServiceProvider serviceProvider)
    {
      ServiceProvider = serviceProvider;
    }
  }

}
