/*
 * Maps device ids to named driver knowledge bases and turns a chosen base into driver
 * configuration text. A static table lists each base with its name, resource name, compatible
 * device ids, type and optional parameters. GetConfigurationAsync finds a base by name and loads
 * its embedded resource. It then either returns the resource text as it is or runs it as a T4
 * template through T4GeneratorMono, with the driver info and the base's parameters. Embedded
 * scripts can also be read by name, and an uploaded script file can be read as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.CodeDom.Compiler;
using Microsoft.AspNetCore.Http;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public static class DriverKnowledgeBaseService
  {
    /// <summary>
    /// Returns the Name of every table entry whose compatible devices contain deviceId, in table
    /// order. Example: "OPCUA\\Heidenhain" matches three entries; a device id listed nowhere gives
    /// an empty array.
    /// </summary>
    public static string[] GetDriverKnowledgeBaseResourceNames(string deviceId)
    {
      return driverKnowledgeBases
        .Where(dkb => dkb.CompatibleDevices.Contains(deviceId))
        .Select(dkb => dkb.Name)
        .ToArray();
    }

    /// <summary>
    /// Takes the first manifest resource whose name starts with the Knowledge.Scripts prefix
    /// (invariant, ignoring case) and ends with name (current culture, ignoring case). Backslashes
    /// and slashes in name become dots, the way folders appear in embedded resource names. Example:
    /// "Haas/Mnet.tt" is matched as "Haas.Mnet.tt".
    /// </summary>
    private static byte[] GetResource(string name)
    {
      var resourceName = typeof(DriverKnowledgeBaseService).Assembly.GetManifestResourceNames()
        .FirstOrDefault(resName => 
          resName.StartsWith("Lanlafen.Aldelin.Host.DORSANEX.Knowledge.Scripts", StringComparison.InvariantCultureIgnoreCase) &&
          resName.EndsWith(name.Replace('\\', '.').Replace('/', '.'), StringComparison.CurrentCultureIgnoreCase));

      using (var memStream = new MemoryStream())
      {
        // If no resource matched, resourceName is null and GetManifestResourceStream throws
        // ArgumentNullException.
        using (var sr = typeof(DriverKnowledgeBaseService).Assembly.GetManifestResourceStream(resourceName))
        {
          // Copies in 1024-byte chunks until Read returns 0. Example: a 2500-byte resource takes
          // reads of 1024, 1024 and 452 bytes before the final 0.
          var buffer = new byte[1024];
          var r = sr.Read(buffer, 0, buffer.Length);
          while (r > 0)
          {
            memStream.Write(buffer, 0, r);
            r = sr.Read(buffer, 0, buffer.Length);
          }
          return memStream.ToArray();
        }
      }
    }

    /// <summary>
    /// The device tree script of a known template, read as UTF-8 from the embedded scripts by the
    /// template's name.
    /// </summary>
    public static string GetDeviceTreeScript(string templateName)
    {
      // templateName goes through the same suffix match as in GetResource, so it must end the way
      // the resource name ends.
      return Encoding.UTF8.GetString(GetResource(templateName));
    }

    /// <summary>
    /// The device tree script uploaded as a file, read as UTF-8 text; no file gives null.
    /// </summary>
    public static async Task<string> GetDeviceTreeScriptAsync(IFormFile? file)
    {
      if (file == null)
      {
        return null;
      }
      // Disposing the reader also disposes the stream opened from the form file.
      using (var reader = new StreamReader(file.OpenReadStream(), Encoding.UTF8))
      {
        return await reader.ReadToEndAsync();
      }
    }

    public static async Task<string> GetConfigurationAsync(string driverKnowledgeBaseName, DriverConfigurationInfo driverConfigurationInfo, DriverInfo driverInfo)
    {
      // Single throws if no entry, or more than one, has this name, so names in the table must
      // stay unique.
      var driverKnowledgeBase = driverKnowledgeBases.Single(dkb => dkb.Name == driverKnowledgeBaseName);
      // The suffix depends on the type: a ConfigurationTemplate base reads its ResourceName plus
      // ".tt", and any other type reads ResourceName plus ".xml". The resource is read before the
      // type is checked, so an unknown type still loads an .xml file before it throws.
      var configurationTemplate = Encoding.UTF8.GetString(GetResource(driverKnowledgeBase.ResourceName + (driverKnowledgeBase.Type == DriverKnowledgeBaseType.ConfigurationTemplate ? ".tt" : ".xml")));

      // Configuration bases return the file text unchanged, and the driver info is not used.
      if (driverKnowledgeBase.Type == DriverKnowledgeBaseType.Configuration)
      {
        return configurationTemplate;
      }
      if (driverKnowledgeBase.Type == DriverKnowledgeBaseType.ConfigurationTemplate)
      {
        return await GetConfigurationFromTemplateAsync(configurationTemplate, driverConfigurationInfo, driverInfo, driverKnowledgeBase.Parameters);
      }
      // Reached only for a type other than Configuration and ConfigurationTemplate.
      throw new InvalidOperationException($"Unknown DriverKnowledgeBaseType: {driverKnowledgeBase.Type}");
    }

    /// <summary>
    /// additionalParams go to the generator together with the driver info. Table entries use them
    /// to pick a configName variant of a shared template.
    /// </summary>
    public static async Task<string> GetConfigurationFromTemplateAsync(string templateString, DriverConfigurationInfo driverConfigurationInfo, DriverInfo driverInfo, params KeyValuePair<string, string>[] additionalParams)
    {
      var generator = new T4GeneratorMono(templateString, driverConfigurationInfo, driverInfo, additionalParams);
      var (processedTemplate, errCollection) = await generator.ProcessT4TemplateAsync();
      // Any reported error stops processing. Each error is written as "text (line, column)", one
      // per line, into the exception message. A null or empty collection returns the generated
      // text.
      if (errCollection is not null && errCollection.Count > 0)
      {
        var errorMessages = string.Join(Environment.NewLine, errCollection.Cast<CompilerError>().Select(x => $"{x.ErrorText} ({x.Line}, {x.Column})"));
        throw new InvalidOperationException($"Template processing error:{Environment.NewLine}{errorMessages}");
      }
      return processedTemplate;
    }

    /// <summary>
    /// Table order sets the order of the names returned for a device. Several entries share a
    /// resource and differ only by a configName parameter. One device id can appear in several
    /// entries: OPCUA\\SINUMERIK and Siemens\\OperateSL7 each appear in five Sinumerik entries.
    /// Picanol is the only Configuration entry, so it is read as .xml and returned without
    /// processing.
    /// </summary>
    private static DriverKnowledgeBase[] driverKnowledgeBases = new[]
    {
      new DriverKnowledgeBase("Fanuc", "Fanuc", new string[]
      {
        "Series16i\\A",
        "Series18i\\A",
        "Series21i\\A",
        "Series16i\\B",
        "Series18i\\B",
        "Series21i\\B",
        "Series30i\\A",
        "Series31i\\A",
        "Series32i\\A",
        "Series30i\\B",
        "Series31i\\B",
        "Series32i\\B",
        "Series0i\\B",
        "Series0i\\C",
        "Series0i\\D",
        "Series0i\\F"
      }, DriverKnowledgeBaseType.ConfigurationTemplate),
      new DriverKnowledgeBase("Haas Mnet", "Haas_Mnet_ConfigTemplate", new string[]
      {
        "Haas\\Mnet"
      }, DriverKnowledgeBaseType.ConfigurationTemplate),
      new DriverKnowledgeBase("Haas Serial", "Haas_Serial_ConfigTemplate", new string[]
      {
        "Haas\\Serial"
      }, DriverKnowledgeBaseType.ConfigurationTemplate),
      new DriverKnowledgeBase("Haas NextGeneration", "Haas_NextGeneration_ConfigTemplate", new string[]
      {
        "Haas\\NextGeneration"
      }, DriverKnowledgeBaseType.ConfigurationTemplate),
      new DriverKnowledgeBase("Okuma Mill", "OkumaMill", new string[]
      {
        "Okuma"
      }, DriverKnowledgeBaseType.ConfigurationTemplate),
      new DriverKnowledgeBase("Okuma", "Okuma_Dock", new string[]
      {
        "OkumaDock"
      }, DriverKnowledgeBaseType.ConfigurationTemplate),
      new DriverKnowledgeBase("Virtual", "VirtualDriverConfig", new string[]
      {
        "Virtual"
      }, DriverKnowledgeBaseType.ConfigurationTemplate),
      new DriverKnowledgeBase("Delem", "Delem", new string[]
      {
        "OPCUA\\Delem"
      }, DriverKnowledgeBaseType.ConfigurationTemplate),
      new DriverKnowledgeBase("Heidenhain Default", "Heidenhain", new string[]
      {
        "OPCUA\\Heidenhain"
      }, DriverKnowledgeBaseType.ConfigurationTemplate),
      new DriverKnowledgeBase("Heidenhain Tool", "Heidenhain", new string[]
      {
        "OPCUA\\Heidenhain"
      }, DriverKnowledgeBaseType.ConfigurationTemplate, new KeyValuePair<string, string>("configName", "Magazine")),
      new DriverKnowledgeBase("Heidenhain TNC640", "Heidenhain_TNC640", new string[]
      {
        "OPCUA\\Heidenhain"
      }, DriverKnowledgeBaseType.ConfigurationTemplate),
      new DriverKnowledgeBase("Syntec", "Syntec", new string[]
      {
        "OPCUA\\Syntec"
      }, DriverKnowledgeBaseType.ConfigurationTemplate),
      new DriverKnowledgeBase("WeldWeb", "WeldWeb", new string[]
      {
        "OPCUA\\WeldWeb"
      }, DriverKnowledgeBaseType.ConfigurationTemplate),
      new DriverKnowledgeBase("Picanol", "Picanol", new string[]
      {
        "OPCUA\\Picanol"
      }, DriverKnowledgeBaseType.Configuration),
      new DriverKnowledgeBase("Mazak Smooth", "MazakSmooth", new string[]
      {
        "OPCUA\\MazakSmooth"
      }, DriverKnowledgeBaseType.ConfigurationTemplate),
      new DriverKnowledgeBase("Balt System OPCUA", "BaltSystemOpcUA", new string[]
      {
        "OPCUA\\BaltSystem"
      }, DriverKnowledgeBaseType.ConfigurationTemplate),
      new DriverKnowledgeBase("Fanuc OPCUA", "FanucOpcUA", new string[]
      {
        "OPCUA\\Fanuc"
      }, DriverKnowledgeBaseType.ConfigurationTemplate),
      new DriverKnowledgeBase("NUM", "NUM", new string[]
      {
        "OPCUA\\NUM"
      }, DriverKnowledgeBaseType.ConfigurationTemplate),
      new DriverKnowledgeBase("Sinumerik Default", "Sinumerik", new string[]
      {
        "OPCUA\\SINUMERIK", "Siemens\\OperateSL7"
      }, DriverKnowledgeBaseType.ConfigurationTemplate),
      new DriverKnowledgeBase("Sinumerik Default + Axis Position", "Sinumerik", new string[]
      {
        "OPCUA\\SINUMERIK", "Siemens\\OperateSL7"
      }, DriverKnowledgeBaseType.ConfigurationTemplate, new KeyValuePair<string, string>("configName", "AxisPosition")),
      new DriverKnowledgeBase("Sinumerik Tool", "Sinumerik", new string[]
      {
        "OPCUA\\SINUMERIK", "Siemens\\OperateSL7"
      }, DriverKnowledgeBaseType.ConfigurationTemplate, new KeyValuePair<string, string>("configName", "Magazine")),
      new DriverKnowledgeBase("Sinumerik Tool + Axis Position", "Sinumerik", new string[]
      {
        "OPCUA\\SINUMERIK", "Siemens\\OperateSL7"
      }, DriverKnowledgeBaseType.ConfigurationTemplate, new KeyValuePair<string, string>("configName", "MagazineAxisPosition")),
      new DriverKnowledgeBase("Sinumerik Laser L3030", "Sinumerik", new string[]
      {
        "OPCUA\\SINUMERIK", "Siemens\\OperateSL7"
      }, DriverKnowledgeBaseType.ConfigurationTemplate, new KeyValuePair<string, string>("configName", "L3030")),
      new DriverKnowledgeBase("AccessMyMachine Default", "AccessMyMachine", new string[]
      {
        "OPCUA\\AccessMyMachine"
      }, DriverKnowledgeBaseType.ConfigurationTemplate),
      new DriverKnowledgeBase("AccessMyMachine Default + Axis Position", "AccessMyMachine", new string[]
      {
        "OPCUA\\AccessMyMachine"
      }, DriverKnowledgeBaseType.ConfigurationTemplate, new KeyValuePair<string, string>("configName", "AxisPosition")),
      new DriverKnowledgeBase("AccessMyMachine Tool", "AccessMyMachine", new string[]
      {
        "OPCUA\\AccessMyMachine"
      }, DriverKnowledgeBaseType.ConfigurationTemplate, new KeyValuePair<string, string>("configName", "Magazine")),
      new DriverKnowledgeBase("AccessMyMachine Tool + Axis Position", "AccessMyMachine", new string[]
      {
        "OPCUA\\AccessMyMachine"
      }, DriverKnowledgeBaseType.ConfigurationTemplate, new KeyValuePair<string, string>("configName", "MagazineAxisPosition")),
      new DriverKnowledgeBase("Dornier FT", "DornierFT", new string[]
      {
        "Dornier"
      }, DriverKnowledgeBaseType.ConfigurationTemplate),
      new DriverKnowledgeBase("Dornier AT", "DornierAT", new string[]
      {
        "Dornier"
      }, DriverKnowledgeBaseType.ConfigurationTemplate),
      new DriverKnowledgeBase("Mitsubishi", "Mitsubishi_M700_M800", new string[]
      {
        "Mitsubishi_M700_M800"
      }, DriverKnowledgeBaseType.ConfigurationTemplate),
      new DriverKnowledgeBase("Citizen (Mitsubishi controller)", "Citizen_Mitsubishi", new string[]
      {
        "Citizen_Mitsubishi"
      }, DriverKnowledgeBaseType.ConfigurationTemplate),
      new DriverKnowledgeBase("Ifm VSE", "Ifm Object Level", new string[]
      {
        "Ifm VSE"
      }, DriverKnowledgeBaseType.ConfigurationTemplate),
      new DriverKnowledgeBase("Ifm VSE ex", "Ifm Object Level", new string[]
      {
        "Ifm VSE"
      }, DriverKnowledgeBaseType.ConfigurationTemplate, new KeyValuePair<string, string>("configName", "ex")),
      new DriverKnowledgeBase("MayerAndCie", "MayerAndCie", new string[]
      {
        "MayerAndCie"
      }, DriverKnowledgeBaseType.ConfigurationTemplate),
      new DriverKnowledgeBase("MTConnect", "MTConnectConfig", new string[]
      {
        "MtConnect"
      }, DriverKnowledgeBaseType.ConfigurationTemplate),
      new DriverKnowledgeBase("GSK", "GSK", new string[] { "OPCUA\\GSK" }, DriverKnowledgeBaseType.ConfigurationTemplate),
    };
  }
}
