/*
 * Builds the starting security data: three groups looked up by fixed SIDs or created with them,
 * two groups created outright, and five users that each get one form login and one group. Users
 * are created first without membership; each is then placed in a group by adding it to that
 * group's Childs. Display and personal names come from the localizer, while login names and
 * passwords are fixed literals. The service keeps one password hasher for every login it creates,
 * and the user store is told to reload only as the last step.
 */
using System;
using System.Linq;
using DORSANEX.Core.Localization;
using Microsoft.AspNetCore.Identity;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Security;

/// <summary>
/// Seeds groups and demo users with form logins for a new database.
/// </summary>
public class PredefinedDataService
{
    private readonly ISecurityService securityService;
    private readonly IUserStore userStore;
    /// <summary>
    /// One instance hashes all five passwords; its string type argument is the login name handed to
    /// HashPassword.
    /// </summary>
    private readonly PasswordHasher<string> passHasher = new PasswordHasher<string>();

    public PredefinedDataService(ISecurityService securityService, IUserStore userStore)
    {
        this.securityService = securityService;
        this.userStore = userStore;
    }

    /// <summary>
    /// Login is passed as the hasher's user argument, matching UpdatePassword, which hashes with
    /// formLogin.Login.
    /// </summary>
    private FormLogin CreateFormLogin(String login, String pass)
    {
        // Seeded logins are flagged so the password must be changed and can expire, the opposite
        // of the flags the two-argument AddFormLogin in SecurityManagmentService sets.
        return new FormLogin(login)
        {
            PasswordMustBeChanged = true,
            NeverExpired = false,
            Password = passHasher.HashPassword(login, pass)
        };
    }

    public void CreatePredefinedGroupsAndUsersForEmptyBase(ILocalizationService localizer)
    {
        // Operators, technologists and foremen are looked up by fixed SIDs and reused if present.
        // Directors and mechanics get new GUIDs, so running this again adds duplicates of those
        // two groups and of all five users.
        securityService.EnsureSystemUserExist();

        const string operatorsGuid = "7BF84B30-BEA7-4643-8DA5-B1F3340AE0CE";
        // SingleOrDefault throws if more than one group has this SID; when none has it, a new
        // group is built with the fixed SID and a translated name.
        var groupOperators = Query.All<Group>().SingleOrDefault(u => u.SID == operatorsGuid) ?? 
            new Group(operatorsGuid)
            {
                Name = localizer.Translate("operators")
            };

        const string techGuid = "6B532006-9477-4E09-B5F3-933A6882640B";
        var groupTech = Query.All<Group>().SingleOrDefault(u => u.SID == techGuid) ??
            new Group(techGuid)
            {
                Name = localizer.Translate("technologists")
            };

        const string masterGuid = "A26C3710-6F2F-430B-BB37-E940DC8308CB";
        var groupMaster = Query.All<Group>().SingleOrDefault(u => u.SID == masterGuid) ??
                          new Group(masterGuid)
           {
               Name = localizer.Translate("foremen")
           };

        var groupDirectors = new Group(Guid.NewGuid().ToString())
        {
            Name = localizer.Translate("directors")
        };

        var groupMechanics = new Group(Guid.NewGuid().ToString())
        {
            Name = localizer.Translate("mechanics")
        };


        // No group is given here; each user joins exactly one group through Childs after all five
        // exist.
        var directorUser = securityService.CreateUserNoGroup(Guid.NewGuid().ToString(), new UserModel()
        {
            Name = localizer.Translate("name1"),
            Patronymic = localizer.Translate("patronymic1"),
            Surname = localizer.Translate("surname1"),
            DisplayName = localizer.Translate("director")
        });

        // The literal password is never stored; only the hash built in CreateFormLogin reaches the
        // entity.
        directorUser.Logins.Add(CreateFormLogin("Director", "director"));

        var masterUser = securityService.CreateUserNoGroup(Guid.NewGuid().ToString(), new UserModel()
        {
            Name = localizer.Translate("name2"),
            Patronymic = localizer.Translate("patronymic2"),
            Surname = localizer.Translate("surname2"),
            DisplayName = localizer.Translate("foreman")
        });

        masterUser.Logins.Add(CreateFormLogin("Foreman", "foreman"));

        var operatorUser = securityService.CreateUserNoGroup(Guid.NewGuid().ToString(), new UserModel()
        {
            Name = localizer.Translate("name3"),
            Patronymic = localizer.Translate("patronymic3"),
            Surname = localizer.Translate("surname3"),
            DisplayName = localizer.Translate("operator"),
        });

        operatorUser.Logins.Add(CreateFormLogin("Operator", "operator"));

        var techUser = securityService.CreateUserNoGroup(Guid.NewGuid().ToString(), new UserModel()
        {
            Name = localizer.Translate("name4"),
            Patronymic = localizer.Translate("patronymic4"),
            Surname = localizer.Translate("surname4"),
            DisplayName = localizer.Translate("technologist"),
        });

        techUser.Logins.Add(CreateFormLogin("Tehnolog", "tehnolog"));

        var mechanicUser = securityService.CreateUserNoGroup(Guid.NewGuid().ToString(), new UserModel()
        {
            Name = localizer.Translate("name5"),
            Patronymic = localizer.Translate("patronymic5"),
            Surname = localizer.Translate("surname5"),
            DisplayName = localizer.Translate("mechanic"),
        });

        mechanicUser.Logins.Add(CreateFormLogin("Mehanik", "mehanik"));

        // The five pairs line up as director with directors, foreman with foremen, operator with
        // operators, technologist with technologists and mechanic with mechanics. A group that
        // already existed gains one more child on every run.
        groupDirectors.Childs.Add(directorUser);
        groupMaster.Childs.Add(masterUser);
        groupOperators.Childs.Add(operatorUser);
        groupTech.Childs.Add(techUser);
        groupMechanics.Childs.Add(mechanicUser);

        // Runs after all memberships are set, so the store reloads the new users together with
        // their groups.
        userStore.Invalidate();
    }
}
