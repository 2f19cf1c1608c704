/*
 * Converts personal shifts into PersonalShiftDto. Each shift's equipment becomes an IdNameModel
 * work center, and its employee becomes a PersonnelInfoDto operator. One overload works on a
 * loaded entity and the other projects a query, so both must be edited together to keep the same
 * shape.
 */
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class PersonalShiftMapper
    {
        /// <summary>
        /// Equipment and Employee are dereferenced directly, so both must be loaded and non-null,
        /// or this throws.
        /// </summary>
        public PersonalShiftDto Map(PersonalShift x)
        {
            return new PersonalShiftDto
            {
                Id = x.Id,
                WorkCenter = new IdNameModel
                {
                    Id = x.Equipment.Id,
                    Name = x.Equipment.Name
                },
                Operator = new PersonnelInfoDto
                {
                    Id = x.Employee.Id,
                    SID = x.Employee.SID,
                    DisplayName = x.Employee.DisplayName,
                    PersonnelNumber = x.Employee.PersonnelNumber
                },
                Start = x.Start,
                End = x.End
            };
        }
        /// <summary>
        /// This is the same shape written as a query projection, so the provider reads the
        /// navigation properties and no prior loading is needed.
        /// </summary>
        public IQueryable<PersonalShiftDto> Map(IQueryable<PersonalShift> shifts)
        {
            return shifts.Select(x => new PersonalShiftDto
            {
                Id = x.Id,
                WorkCenter = new IdNameModel
                {
                    Id = x.Equipment.Id,
                    Name = x.Equipment.Name
                },
                Operator = new PersonnelInfoDto
                {
                    Id = x.Employee.Id,
                    SID = x.Employee.SID,
                    DisplayName = x.Employee.DisplayName,
                    PersonnelNumber = x.Employee.PersonnelNumber
                },
                Start = x.Start,
                End = x.End
            });
        }
    }
}
