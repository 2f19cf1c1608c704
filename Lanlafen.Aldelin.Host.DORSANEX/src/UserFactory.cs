/*
 * Creates and updates DorsanexUser entities from user models, keeping personnel numbers unique
 * among the DorsanexUser rows of the supplied query. Creation resolves the position for a
 * DorsanexUserModel, and it generates a random personnel number when none is given. An update
 * requires a DorsanexUserModel and a DorsanexUser. Both paths pass through
 * ValidatePersonnelNumber, which either returns a usable number or throws.
 */
using System;
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Orm.Model;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class UserFactory : IUserFactory
    {
        public UserModel CreateUserModel()
        {
            return new DorsanexUserModel();
        }
        public User CreateUser(UserModel userModel, string sid, IQueryable<User> usersQuery)
        {
            if (userModel is DorsanexUserModel dorsanexUserModel)
            {
                // SingleOrDefault yields a null position when no position has the id, and it
                // throws when several match.
                var position = Query.All<ReferenceBookOfPositions>().SingleOrDefault(p => p.Id == dorsanexUserModel.PositionId);
                return InnerCreateUser(userModel, sid, dorsanexUserModel.PersonnelNumber, position, usersQuery);
            }
            else
            {
                // A plain UserModel gets a generated personnel number and no position.
                return InnerCreateUser(userModel, sid, null, null, usersQuery);
            }
        }

        public long UpdateUser(UserModel userModel, User user, IQueryable<User> usersQuery, bool provisioned = false)
        {
            // The cast throws for any model that is not a DorsanexUserModel.
            return InnerUpdateUser((DorsanexUserModel)userModel, user, usersQuery, provisioned);
        }

        private User InnerCreateUser(UserModel userModel, string sid, string personnelNumber,
            ReferenceBookOfPositions position, IQueryable<User> usersQuery)
        {
            // With a null current id, the number is checked against every existing DorsanexUser.
            personnelNumber = ValidatePersonnelNumber(personnelNumber, null, usersQuery);
            // A null model is replaced by one whose display name is a new GUID, leaving the name
            // parts null.
            userModel ??= new UserModel { DisplayName = Guid.NewGuid().ToString() };
            return new DorsanexUser(userModel, sid, personnelNumber)
            {
                DisplayName = userModel.DisplayName,
                Surname = userModel.Surname,
                Name = userModel.Name,
                Patronymic = userModel.Patronymic,
                PersonnelNumber = personnelNumber,
                Position = position
            };
        }

        private long InnerUpdateUser(DorsanexUserModel userModel, User user, IQueryable<User> usersQuery, bool provisioned = false)
        {
            // Passing the model's own id excludes that user, so keeping an unchanged number
            // passes. The check runs and can throw even when the number is not applied below.
            var newPersonnelNumber = ValidatePersonnelNumber(userModel.PersonnelNumber, userModel.Id, usersQuery);

            // The user must be a DorsanexUser, because the as-cast result is dereferenced on the
            // next line.
            var dorsanexUser = user as DorsanexUser;

            // The names and personnel number are overwritten only when the user has no Extension
            // or the update is provisioned. The patronymic is always overwritten.
            if (dorsanexUser.Extension == null || provisioned)
            {
                dorsanexUser.DisplayName = userModel.DisplayName;
                dorsanexUser.Name = userModel.Name;
                dorsanexUser.Surname = userModel.Surname;
                dorsanexUser.PersonnelNumber = newPersonnelNumber;
            }
            dorsanexUser.Patronymic = userModel.Patronymic;

            // For example, a PositionId of 5 loads position 5, and Query.Single fails if it is
            // missing. A null or -1 clears the position.
            if (userModel.PositionId != null && userModel.PositionId != -1) //Есть или обновляется должность
                dorsanexUser.Position = Query.Single<ReferenceBookOfPositions>(userModel.PositionId);
            else                                                            //Нет или удаляется должность
                dorsanexUser.Position = null;

            return dorsanexUser.Id;
        }

        /// <summary>
        /// Проверка табельного номера на уникальность при создании или обновлении пользователя
        /// </summary>
        /// <param name="personnelNumber">Проверяемый табельный номер</param>
        /// <param name="currentUserId">При проверке при обновлении пользователя, идентификатор пользователя, который обновляется, иначе null</param>
        /// <param name="usersQuery">Запросы на пользователей в БД</param>
        /// <exception cref="InvalidPersonalNumberException">При неправильном формате табельного номера</exception>
        /// <exception cref="NotUniquePersonalNumberException">При нарушении уникальности табельного номера</exception>
        private string ValidatePersonnelNumber(string personnelNumber, long? currentUserId, IQueryable<User> usersQuery)
        {
            // A blank or null number is replaced by a generated unique one, not rejected.
            if (string.IsNullOrWhiteSpace(personnelNumber))
                return GetUniquePersonalNumber(usersQuery);

            // Numeric strings at or below zero are rejected, for example "0" or "-3". Non-numeric
            // strings such as "A12", and numbers beyond int range, pass this check.
            if (int.TryParse(personnelNumber, out var personnelNumberAsInt) && personnelNumberAsInt <= 0)
                throw new InvalidPersonalNumberException();

            if (!IsUniquePersonalNumber(personnelNumber, currentUserId, usersQuery))
                throw new NotUniquePersonalNumberException(personnelNumber);

            return personnelNumber;
        }

        private string GetUniquePersonalNumber(IQueryable<User> usersQuery)
        {
            // The candidate is the absolute hash of a new GUID in decimal; for example, a hash of
            // -123456 gives "123456".
            var tryPersonnelNumber = Math.Abs(Guid.NewGuid().GetHashCode()).ToString();

            // The loop retries until no DorsanexUser holds the candidate.
            while (!IsUniquePersonalNumber(tryPersonnelNumber, null, usersQuery))
            {
                tryPersonnelNumber = Math.Abs(Guid.NewGuid().GetHashCode()).ToString();
            }

            return tryPersonnelNumber;
        }

        private bool IsUniquePersonalNumber(string personnelNumber, long? currentUserId, IQueryable<User> usersQuery)
        {
            var dorsanexUsersQuery = usersQuery.OfType<DorsanexUser>();
            if (currentUserId != null) 
                dorsanexUsersQuery = dorsanexUsersQuery.Where(x => x.Id != currentUserId);
            // The comparison is exact string equality, so "007" and "7" count as different
            // numbers.
            var existPersonnelNumber = dorsanexUsersQuery.Any(user => user.PersonnelNumber == personnelNumber);
            return !existPersonnelNumber;
        }
    }
}
