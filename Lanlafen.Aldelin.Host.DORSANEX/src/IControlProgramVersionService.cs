/*
 * Declares control program version operations. Active versions come back as a composable query of
 * id-name pairs. Four calls each take one id and return the resulting version view model, and
 * GetVersions returns a program's versions as an array.
 */
using System.Linq;

using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IControlProgramVersionService
    {
        public IQueryable<IdNameModel> GetActiveVersions();

        public ControlProgramVersionViewModel AddNewVersion(long programId);

        public ControlProgramVersionViewModel CloneVersion(long versionId);

        public ControlProgramVersionViewModel ActivateVersion(long versionId);

        public ControlProgramVersionViewModel DeactivateVersion(long versionId);

        public ControlProgramVersionViewModel[] GetVersions(long programId);
    }
}
