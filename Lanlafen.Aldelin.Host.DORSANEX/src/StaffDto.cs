using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// DTO for staff information.
	/// </summary>
	[JsonExcludeTypeInfo]
    public class StaffDto
    {
        /// <summary>
        /// Staff identifier.
        /// </summary> 
        public long Id { get; set; }
        /// <summary>
        /// Staff personnel number.
        /// </summary>
        public string PersonnelNumber { get; internal set; }
        /// <summary>
        /// Staff name.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Staff First name.
        /// </summary>
        public string FirstName { get; internal set; }
        /// <summary>
        /// Staff patronymic.
        /// </summary>
        public string Patronymic { get; internal set; }
        /// <summary>
        /// Staff surname.
        /// </summary>
        public string Surname { get; internal set; }
        /// <summary>
        /// Staff position.
        /// </summary>
        public string Position { get; internal set; }
        /// <summary>
        /// Staff displayname.
        /// </summary> 
        public string DisplayName { get; internal set; }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            // Equality and hashing use Id only, so two instances with the same Id but different
            // names count as equal in sets and dictionaries.
            return obj is StaffDto dto && Id == dto.Id;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Must stay consistent with Equals; hashing anything besides Id would break lookups of
            // equal objects.
            return HashCode.Combine(Id);
        }
    }
}
