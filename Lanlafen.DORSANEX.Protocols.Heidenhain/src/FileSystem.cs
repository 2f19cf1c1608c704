/*
 * Describes one directory entry, turning an integer size and a Unix-seconds timestamp into a
 * double and a local DateTime.
 */
using System;
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
  public class IJHDirectoryEntry
  {
    public string name { get; }
    public double size { get; }
    public DateTime dateTime { get; }
    public JHFileAttributes attributes { get; }

    public IJHDirectoryEntry( string name, int size, int timeStamp, JHFileAttributes attributes )
    {
      this.name = name;
      this.size = size;      
      // The timestamp counts seconds from the Unix epoch. This DateTime has unspecified kind,
      // which ToLocalTime treats as UTC, so 3600 becomes 01:00 UTC shown in local time.
      DateTime dateTime = new DateTime( 1970, 1, 1, 0, 0, 0, 0 );
      dateTime = dateTime.AddSeconds( timeStamp );
      this.dateTime = dateTime.ToLocalTime();
      this.attributes = attributes;
    }
    public override string ToString()
    {
      return "name: " + name + "\n" +
           string.Format( "{0}: {1}\n", "size", size ) +
           string.Format( "{0}: {1:G}\n", "dateTime", dateTime ) +
           string.Format( "{0}", attributes );
    }
  }

  public class IJHDirectoryEntryList : List<IJHDirectoryEntry> { }
}
