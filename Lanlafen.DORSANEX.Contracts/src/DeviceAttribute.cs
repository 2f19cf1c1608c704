/*
 * Holds one named device attribute with a description and an untyped value.
 */
using System;

namespace Lanlafen.DORSANEX.Contracts
{
  public class DeviceAttribute
  {
    #region Properties

    public string Name { get; set; }

    public string Description { get; set; }

    public Object Value { get; set; }

    #endregion
  }
}
