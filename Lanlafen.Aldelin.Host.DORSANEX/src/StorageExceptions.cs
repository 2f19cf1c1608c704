using DORSANEX.Core.Exceptions;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class StorageZoneNotFoundException : BusinessObjectNotFoundException
  {
    public StorageZoneNotFoundException() : base(ResourceManager.GetString("storageZoneNotFound")) { }
  }

  public class StorageUnitNotFoundException : BusinessObjectNotFoundException
  {
    public StorageUnitNotFoundException() : base(ResourceManager.GetString("storageUnitNotFound")) { }
  }

  public class StorageLocationNotFoundException : BusinessObjectNotFoundException
  {
    public StorageLocationNotFoundException() : base(ResourceManager.GetString("storageLocationNotFound")) { }
  }

  /// <summary>
  /// Zone names are unique.
  /// </summary>
  public class StorageZoneAlreadyExistException : BusinessException
  {
    public StorageZoneAlreadyExistException() : base(ResourceManager.GetString("storageZoneAlreadyExist")) { }
  }

  /// <summary>
  /// Full addresses of units are unique, case aside.
  /// </summary>
  public class StorageUnitAlreadyExistException : BusinessException
  {
    public StorageUnitAlreadyExistException() : base(ResourceManager.GetString("storageUnitAlreadyExist")) { }
  }

  /// <summary>
  /// Full addresses of locations are unique, case aside.
  /// </summary>
  public class StorageLocationAlreadyExistException : BusinessException
  {
    public StorageLocationAlreadyExistException() : base(ResourceManager.GetString("storageLocationAlreadyExist")) { }
  }
}
