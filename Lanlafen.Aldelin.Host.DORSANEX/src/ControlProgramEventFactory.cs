/*
 * Builds a ControlProgramEventRecord for a driver channel and fills in the current user and the
 * current time. The user is looked up anew on every call, from the SID the current-user provider
 * returns, through the user store. The time comes from the injected provider. The programSource
 * value decides which entity programSourceId refers to; that entity is loaded and attached to the
 * record, and if it is not found, Create throws.
 */
using DORSANEX.Core.Security;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ControlProgramEventFactory
{
    private readonly IUserStore userStore;
    private readonly ICurrentUserProvider userProvider;
    private readonly IDateTimeOffsetProvider timeProvider;

    public ControlProgramEventFactory(
        IUserStore userStore,
        ICurrentUserProvider userProvider,
        IDateTimeOffsetProvider timeProvider)
    {
        this.userStore = userStore;
        this.userProvider = userProvider;
        this.timeProvider = timeProvider;
    }

    private User GetCurrentUser()
    {
        var userSid = userProvider.GetCurrentUserSid();
        var user = userStore.GetUserBySid<User>(userSid);
        return user;
    }

    /// <summary>
    /// programSourceId means different things depending on programSource: a control program version
    /// id, a subprogram version id, or a job document link id.
    /// </summary>
    public ControlProgramEventRecord Create(
        ControlProgramSource programSource,
        long programSourceId,
        Guid driverIdentifier,
        int channel,
        ControlProgramEventRecordStatus status,
        bool isActivated,
        string message)
    {
        var controlProgramEvent = new ControlProgramEventRecord
        {
            ControlProgramSource = programSource,
            DriverIdentifier = driverIdentifier,
            Channel = channel,
            Status = status,
            IsActivated = isActivated,
            Message = message,
            User = GetCurrentUser(),
            TimeStamp = timeProvider.Now,
        };

        // Any programSource value not listed below attaches no entity, and programSourceId is
        // ignored.
        switch (programSource)
        {
            case ControlProgramSource.ProgramVersion:
                // A null from Query.Single becomes EntityNotFoundException, so a bad id makes
                // Create fail instead of returning an event with no source.
                var version = Query.Single<VersionOfControlProgram>(programSourceId)
                    ?? throw new global::DORSANEX.Core.DO.Exceptions.EntityNotFoundException<VersionOfControlProgram>(programSourceId);
                controlProgramEvent.VersionOfControlProgram = version;
                // Only the program-version case also copies the version's file modification date
                // and acceptance flag onto the event.
                controlProgramEvent.FileModificationDate = version.FileModificationDate;
                controlProgramEvent.IsAccepted = version.IsAccepted;
                break;
            case ControlProgramSource.SubprogramVersion:
                var subprogramVersion = Query.Single<SubprogramVersion>(programSourceId)
                    ?? throw new global::DORSANEX.Core.DO.Exceptions.EntityNotFoundException<SubprogramVersion>(programSourceId);
                controlProgramEvent.SubprogramVersion = subprogramVersion;
                break;
            case ControlProgramSource.Link:
                var linkToProductionDocument = Query.Single<JobDocumentLink>(programSourceId)
                    ?? throw new global::DORSANEX.Core.DO.Exceptions.EntityNotFoundException<JobDocumentLink>(programSourceId);
                controlProgramEvent.JobDocumentLink = linkToProductionDocument;
                break;
        }

        return controlProgramEvent;
    }
}
