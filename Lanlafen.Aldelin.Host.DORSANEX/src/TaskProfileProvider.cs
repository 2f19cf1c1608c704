/*
 * Gives AutoMapper profiles to IXmlTaskProfileProvider consumers, and each enumeration yields one
 * new TaskServiceProfile.
 */
using System.Collections.Generic;
using AutoMapper;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class TaskProfileProvider : IXmlTaskProfileProvider
{
    public IEnumerable<Profile> GetProfiles()
    {
        yield return new TaskServiceProfile();
    }
}
