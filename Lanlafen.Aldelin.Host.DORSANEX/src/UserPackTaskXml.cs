/*
 * Gathers user tasks into one pack keyed by each user's personnel number. Two tasks with the same
 * number make ToDictionary throw ArgumentException, and a null number throws
 * ArgumentNullException.
 */
using System.Linq;
using DORSANEX.Core.ImportExport;
using System.Collections.Generic;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class UserPackTaskXml : XmlTaskBase, IPackTask
    {
        public Dictionary<string, UserDataXml> Users { get; private set; }

        public UserPackTaskXml(CreateOrUpdateUserTaskXml[] usersData)
        {
            Users = usersData.ToDictionary(d => d.User.PersonnelNumber, d => d.User);
        }
    }
}
