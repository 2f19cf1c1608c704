/*
 * Descriptor of a driver knowledge base holding a name, resource name, compatible devices, type
 * and key/value parameters, with private setters and checks in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [Serializable]
  public class DriverKnowledgeBase
  {
    public string Name { get; private set; }
    public string ResourceName { get; private set; }
    public string[] CompatibleDevices { get; private set; }
    public DriverKnowledgeBaseType Type { get; private set; }
    public KeyValuePair<string, string>[] Parameters { get; private set; }

    /// <summary>
    /// A null or empty name or resourceName, or any null or empty device entry, throws
    /// NullReferenceException carrying the parameter name. A null compatibleDevices array makes Any
    /// throw ArgumentNullException. Parameters is empty when none are passed.
    /// </summary>
    public DriverKnowledgeBase(string name, string resourceName, string[] compatibleDevices, DriverKnowledgeBaseType type, params KeyValuePair<string, string>[] parameters)
    {
      if (string.IsNullOrEmpty(name))
      {
        throw new NullReferenceException(nameof(name));
      }

      if (string.IsNullOrEmpty(resourceName))
      {
        throw new NullReferenceException(nameof(resourceName));
      }

      if (compatibleDevices.Any(cd => string.IsNullOrEmpty(cd)))
      {
        throw new NullReferenceException(nameof(compatibleDevices));
      }

      Name = name;
      ResourceName = resourceName;
      CompatibleDevices = compatibleDevices;
      Type = type;
      Parameters = parameters;
    }
  }
}
