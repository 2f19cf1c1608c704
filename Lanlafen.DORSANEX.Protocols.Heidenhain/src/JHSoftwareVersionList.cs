/*
 * A list of software version entries that only this assembly can construct, optionally with a
 * starting capacity.
 */
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
  public class JHSoftwareVersionList: List<JHSoftwareVersion>
  {
    #region Constructors

    internal JHSoftwareVersionList(int capacity) : base(capacity)
    {
    }

    internal JHSoftwareVersionList()
    {
    }

    #endregion
  }
}
