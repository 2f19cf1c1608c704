/*
 * Holds the devices that drivers report, stored per owner. Each device may have a parent device,
 * name/value attributes and child devices. DeviceKey pairs a device class with an identifier so
 * the pair can be used as a value key. The unique index on Device makes each class and identifier
 * pair unique within one owner. The delete rules link these together: an owner that still has
 * devices can't be removed, a device with children can't be removed, and removing a device removes
 * its attributes.
 */
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public struct DeviceKey
  {
    public DriverDeviceClass Class
    {
      get;
      set;
    }
    public int Identifier
    {
      get;
      set;
    }

    /// <summary>
    /// XOR of the two hashes, so keys that compare equal always hash alike, while different pairs
    /// may still collide.
    /// </summary>
    public override int GetHashCode()
    {
      return Class.GetHashCode() ^ Identifier.GetHashCode();
    }
    public override string ToString()
    {
      return $"{Class}:{Identifier}";
    }
    /// <summary>
    /// Null gives false. Otherwise the default struct comparison decides, which needs the same type
    /// and equal Class and Identifier.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj == null)
      {
        return false;
      }
      return base.Equals(obj);
    }

  }

  [HierarchyRoot]
  [Index("Owner", "Class", "Identifier", Unique = true)]
  public class Device : DORSANEXDomainObject
  {
    [Field, NotNullConstraint, Association(OnTargetRemove = OnRemoveAction.Deny)]
    public ISettingEventStorageBase Owner
    {
      get;
      private set;
    }

    /// <summary>
    /// Parent device, or null for a top-level device. Children on the parent is declared as its
    /// pair.
    /// </summary>
    [Field]
    public Device OwnerDevice
    {
      get;
      internal set;
    }

    [Field]
    public int Identifier
    {
      get;
      private set;
    }

    [Field, NotNullConstraint]
    public string Name { get; internal set; }

    /// <summary>
    /// Тип устройства
    /// </summary>
    [Field]
    public DriverDeviceClass Class
    {
      get;
      private set;
    }

    /// <summary>
    /// Аттрибуты устройства
    /// </summary>
    [Field, Association(OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear, PairTo = "Device")]
    public EntitySet<DeviceAttribute> Attributes
    {
      get;
      private set;
    }

    /// <summary>
    /// Дочерние устройства
    /// </summary>
    [Field, Association(OnOwnerRemove = OnRemoveAction.Deny, OnTargetRemove = OnRemoveAction.Clear, PairTo = "OwnerDevice")]
    public EntitySet<Device> Children
    {
      get;
      private set;
    }

    /// <summary>
    /// Because of the unique index, a second device with the same owner, class and identifier
    /// conflicts with the first.
    /// </summary>
    public Device(ISettingEventStorageBase owner, Device ownerDevice, int identifier, string name, DriverDeviceClass driverDeviceClass)
    {
      Owner = owner;
      OwnerDevice = ownerDevice;
      Identifier = identifier;
      Name = name;
      Class = driverDeviceClass;
    }

    /// <summary>
    /// Creates a top-level device with no parent.
    /// </summary>
    public Device(ISettingEventStorageBase owner, int identifier, string name, DriverDeviceClass driverDeviceClass) : this(owner, null, identifier, name, driverDeviceClass)
    {
    }
  }

  [HierarchyRoot]
  [Index("Device", "Name", Unique = true)]
  public class DeviceAttribute : DORSANEXDomainObject
  {
    [Field(), NotNullConstraint]
    public Device Device
    {
      get;
      private set;
    }

    [Field(), NotNullConstraint]
    public string Name
    {
      get;
      private set;
    }

    [Field(), NotNullConstraint]
    public string Value
    {
      get;
      internal set;
    }

    public DeviceAttribute(Device device, string name, string value)
    {
      this.Device = device;
      Name = name;
      // NUL characters become spaces, so "ab\0c" is stored as "ab c". A null value fails here, at
      // Replace.
      Value = value.Replace('\0', ' ');
    }
  }
}
