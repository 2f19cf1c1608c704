/*
 * A subclass of File whose only constructor passes the file name and data straight to File.
 */
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.Orm.Model;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ThreeDModelFile : File
  {
    public ThreeDModelFile(string fileName, byte[] data)
      : base(fileName, data) { }
  }
}
