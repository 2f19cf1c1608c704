/*
 * Supplies a sequence of AutoMapper Profile objects.
 */
using System.Collections.Generic;
using AutoMapper;

namespace DORSANEX.Core.ImportExport;

public interface IXmlTaskProfileProvider
{
  IEnumerable<Profile> GetProfiles();
}
