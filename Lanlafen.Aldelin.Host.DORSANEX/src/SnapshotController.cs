/*
 * Exposes HTTP endpoints for creating, updating and reading snapshot configurations on DORSANEX
 * drivers, and for browsing what a driver can offer for a snapshot. Each action resolves a channel
 * manager from the server name through the shared ServerManager, then browses the driver and
 * dispatches on DriverType, rejecting unsupported types with NotSupportedException. Path-based
 * browsing first calls DetectDelimeter, which runs its own root browse to learn the separator. The
 * request segments are then joined with that separator before the real browse, so each such
 * request browses the driver twice.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Lanlafen.Aldelin.Host.Security;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.DorsanexClient;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [Demand(DORSANEXPermission.ManageDrivers)]
  [Route("api/[controller]")]
  public class SnapshotController : Controller
  {
    /// <summary>
    /// Injected through the constructor and shared by every action; it is the only route to a
    /// driver's channel manager.
    /// </summary>
    private readonly ServerManager serverManager;

    [HttpPost("createSnapshot")]
    public SnapshotCreationResponse CreateSnapshot([FromBody]SnapshotModel newSnapshotModel)
    {
      // Rejects both a body that failed model binding or validation and a missing body.
      if (!ModelState.IsValid || newSnapshotModel == null) {
          throw new BadHttpRequestException("Snapshot model is invalid.");
      }
      var dorsanexManager = serverManager.GetChannelManager(newSnapshotModel.ServerName);
      // A fresh identifier is set here, and it is the key used immediately below to read the
      // stored configuration back.
      newSnapshotModel.SnapshotConfigurationInfo.Identifier = Guid.NewGuid();
      newSnapshotModel.SnapshotConfigurationInfo.Name = newSnapshotModel.Name;
      dorsanexManager.AddSnapshotToDriver(newSnapshotModel.DriverIdentifier, newSnapshotModel.SnapshotConfigurationInfo);
      //так как имя могло быть сгененировано драйвером - синхронизируем имя с фронтендом
      var name = dorsanexManager.GetDriverSnapshotConfiguration(newSnapshotModel.DriverIdentifier, newSnapshotModel.SnapshotConfigurationInfo.Identifier).Name;
      // The identifier is returned alongside the name so the caller can address the new snapshot
      // in later get or update requests.
      return new SnapshotCreationResponse() {Name = name, SnapshotIdentifier = newSnapshotModel.SnapshotConfigurationInfo.Identifier};
    }

    [HttpPost("updateSnapshot/{serverName}/{driverIdentifier}")]
    public string UpdateSnapshot(string serverName, Guid driverIdentifier, [FromBody]SnapshotConfigurationBaseInfo snapshot)
    {
      // Same guard as CreateSnapshot: an invalid or absent body is rejected before any driver is
      // contacted.
      if (!ModelState.IsValid || snapshot == null)
        throw new BadHttpRequestException("Snapshot is invalid.");
      var dorsanexManager = serverManager.GetChannelManager(serverName);
      dorsanexManager.UpdateSnapshot(driverIdentifier, snapshot);
      // Returns the name as sent in the request, unlike CreateSnapshot, which re-reads it from the
      // driver.
      return snapshot.Name;
    }

    [HttpGet("getSnapshot/{serverName}/{driverIdentifier}/{snapshotIdentifier}")]
    public SnapshotConfigurationBaseInfo GetSnapshot(string serverName, Guid driverIdentifier, Guid snapshotIdentifier)
    {
      var dorsanexManager = serverManager.GetChannelManager(serverName);
      return dorsanexManager.GetDriverSnapshotConfiguration(driverIdentifier, snapshotIdentifier);
    }

    [HttpPost("getItems/{serverName}/{driverIdentifier}")]
    public SnapshotItemModel[] GetItems(string serverName, Guid driverIdentifier, [FromBody]string[] path)
    {
      // Since DetectDelimeter throws for all types other than Siemens and MtConnect, this endpoint
      // can only succeed for the two Siemens types handled below.
      var fullPath = GetFullPath(path, DetectDelimeter(serverName, driverIdentifier));

      var dorsanexManager = serverManager.GetChannelManager(serverName);
      var driverStructure = dorsanexManager.Browse(driverIdentifier, fullPath);

      switch (driverStructure.DriverType)
      {
        case DorsanexDriverType.SiemensOperateSLD:
        case DorsanexDriverType.SiemensOperateSL7:
          var items = ((SiemensDriverStructureInfo)driverStructure).Items.Select(x => new SnapshotItemModel(x.Name, x.Item, x.IsNode));
          return items.ToArray();
        default:
          throw new NotSupportedException();
      }
    }

    [HttpGet("getDataItems/{serverName}/{driverIdentifier}")]
    public HaasMnetDescriptionInfo[] GetDataItems(string serverName, Guid driverIdentifier)
    {
      var dorsanexManager = serverManager.GetChannelManager(serverName);
      // A null path browses the driver root, where the HaasMnet structure exposes its data items
      // directly.
      var driverStructure = dorsanexManager.Browse(driverIdentifier, null);
      switch (driverStructure.DriverType)
      {
        case DorsanexDriverType.HaasMnet:
          return ((HaasMnetDriverStructureInfo) driverStructure).DataItems;
        default:
          throw new NotSupportedException();
      }
    }

    [HttpPost("getSiemensItems/{serverName}/{driverIdentifier}")]
    public SiemensSnapshotAvailableItemInfo[] GetSiemensItems(string serverName, Guid driverIdentifier, [FromBody] string[] path)
    {
      var fullPath = GetSiemensFullPath(path, DetectDelimeter(serverName, driverIdentifier));
      var dorsanexManager = serverManager.GetChannelManager(serverName);
      // The result is cast without checking DriverType, so the structure must be a
      // SiemensDriverStructureInfo.
      var driverStructure = (SiemensDriverStructureInfo) dorsanexManager.Browse(driverIdentifier, fullPath);
      return driverStructure.Items;
    }

    [HttpPost("getMtConnectItems/{serverName}/{driverIdentifier}")]
    public MtConnectSnapshotAvailableItemInfo[] GetMtConnectItems(string serverName, Guid driverIdentifier, [FromBody] string[] path)
    {
      // Uses the leading-delimiter join; with MtConnect's backslash, segments "Device" and "Axis"
      // become "\Device\Axis".
      var fullPath = GetSiemensFullPath(path, DetectDelimeter(serverName, driverIdentifier));
      var dorsanexManager = serverManager.GetChannelManager(serverName);
      var driverStructure = dorsanexManager.Browse(driverIdentifier, fullPath);
      switch (driverStructure.DriverType)
      {
        case DorsanexDriverType.MtConnect:
          return ((MtConnectDriverStructureInfo)driverStructure).Items;
        default:
          throw new NotSupportedException();
      }
    }

    [HttpGet("getCommands/{serverName}/{driverIdentifier}")]
    public HaasSerialDescriptionInfo[] GetCommands(string serverName, Guid driverIdentifier)
    {
      var dorsanexManager = serverManager.GetChannelManager(serverName);
      var driverStructure = dorsanexManager.Browse(driverIdentifier, null);
      switch (driverStructure.DriverType)
      {
        case DorsanexDriverType.HaasSerial:
          return ((HaasSerialDriverStructureInfo) driverStructure).Commands;
        default:
          throw new NotSupportedException();
      }
    }

    [HttpGet("getTelnetCommands/{serverName}/{driverIdentifier}")]
    public HaasNextGenerationDescriptionInfo[] GetTelnetCommands(string serverName, Guid driverIdentifier)
    {
      var dorsanexManager = serverManager.GetChannelManager(serverName);
      var driverStructure = dorsanexManager.Browse(driverIdentifier, null);
      switch (driverStructure.DriverType)
      {
        case DorsanexDriverType.HaasNextGeneration:
          return ((HaasNextGenerationDriverStructureInfo)driverStructure).Commands;
        default:
          throw new NotSupportedException();
      }
    }

    [HttpGet("getFanucItems/{serverName}/{driverIdentifier}")]
    public FanucSnapshotItemDescriptorInfo[] GetFanucItems(string serverName, Guid driverIdentifier)
    {
      var dorsanexManager = serverManager.GetChannelManager(serverName);
      // Browses with an empty string rather than null as the path.
      var driverStructure = dorsanexManager.Browse(driverIdentifier, string.Empty);
      switch (driverStructure.DriverType)
      {
        case DorsanexDriverType.Fanuc:
          var fanucDriverStructure = (FanucDriverStructureInfo) driverStructure;
          var list = new List<FanucSnapshotItemDescriptorInfo>();
          // Items and DeviceCounts are read as parallel arrays by index, so DeviceCounts must be
          // at least as long as Items.
          for (var i = 0; i < fanucDriverStructure.Items.Length; i++)
          {
            // Device numbers run from 1 to the count, e.g. a count of 3 gives [1, 2, 3] and a
            // count of 0 gives an empty array.
            list.Add(new FanucSnapshotItemDescriptorInfo
            {
              Name = fanucDriverStructure.Items[i],
              DeviceNumbers = Enumerable.Range(1, fanucDriverStructure.DeviceCounts[i]).ToArray()
            });
          }
          return list.ToArray();
        default:
          throw new NotSupportedException();
      }
    }

    [HttpGet("getDelimiter/{serverName}/{driverIdentifier}")]
    public string GetDelimiter(string serverName, Guid driverIdentifier)
    {
      // Lets the client learn the driver's separator, so it can split or build paths the same way
      // these helpers join them.
      return DetectDelimeter(serverName, driverIdentifier);
    }


        [HttpGet("getHtml5Type/{type}")]
        public string GetHtml5Type(TypedValueTypeInfo type)
        {
            // The type is bound from the route segment and converted by
            // TypedValueTypeInfoConverter.
            return TypedValueTypeInfoConverter.GetHtml5Type(type);
        }

        #region Helpers

        /// <summary>
        /// Joins segments with the delimiter, e.g. ["a", "b"] with "/" gives "a/b". An empty array
        /// returns null. Because the check is IsNullOrEmpty, leading empty segments add no
        /// delimiter: ["", "x"] gives "x".
        /// </summary>
        private string GetFullPath(string[] path, string delimiter)
    {
      string fullPath = null;
      foreach (var p in path)
      {
        if (!string.IsNullOrEmpty(fullPath))
        {
          fullPath += delimiter;
        }
        fullPath += p;
      }
      return fullPath;
    }

    /// <summary>
    /// Does the same join as GetFullPath but prefixes the delimiter, e.g. ["a", "b"] with "/" gives
    /// "/a/b".
    /// </summary>
    private string GetSiemensFullPath(string[] path, string delimiter)
    {
      string fullPath = null;
      foreach (var p in path)
      {
        if (!string.IsNullOrEmpty(fullPath))
        {
          fullPath += delimiter;
        }

        fullPath += p;
      }
      // An empty array leaves null and no prefix. A single empty segment leaves "", which is not
      // null, so the result is the delimiter alone.
      if (fullPath != null) {
          fullPath = delimiter + fullPath;
      }
      return fullPath;
    }

    private string DetectDelimeter(string serverName, Guid driverIdentifier)
    {
      var dorsanexManager = serverManager.GetChannelManager(serverName);
      // A null path browses the root only to read the driver type and, for Siemens, its reported
      // delimiter.
      var driverStructure = dorsanexManager.Browse(driverIdentifier, null);

      switch (driverStructure.DriverType)
      {
        case DorsanexDriverType.SiemensOperateSLD:
        case DorsanexDriverType.SiemensOperateSL7:
          return ((SiemensDriverStructureInfo)driverStructure).Delimiter;
        case DorsanexDriverType.MtConnect:
          // MtConnect paths always use a backslash, whatever the driver reports.
          return "\\";
        default:
          throw new NotSupportedException();
      }
    }
        #endregion

        /// <summary>
        /// The ServerManager passed in here is the single instance used by every action and helper
        /// in this controller.
        /// </summary>
        public SnapshotController(ServerManager serverManager)
    {
      this.serverManager = serverManager;
    }
  }
}
