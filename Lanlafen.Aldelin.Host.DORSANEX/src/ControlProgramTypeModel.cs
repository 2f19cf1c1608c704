/*
 * Describes a control program type whose display name lives in a multi-language value set, with
 * constructors that check their input.
 */
using System;
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ControlProgramTypeModel : IIdContainer
    {
        public long   Id { get; set; }
        /// <summary>
        /// Name is only a view of Names.CurrentValue, so setting it changes the current entry of
        /// whatever Names instance is assigned at that moment.
        /// </summary>
        public string Name
        {
            get => Names.CurrentValue;
            set => Names.CurrentValue = value;
        }

        public LanguageValuesModel Names { get; set; } = new LanguageValuesModel(null, null);

        /// <summary>
        /// Set only by the internal constructors; the public ones leave it as Guid.Empty.
        /// </summary>
        internal Guid InnerGuid { get; private set; }

        internal ControlProgramTypeModel(Guid guid, string name)
        {
            if (guid == Guid.Empty)
                throw new ArgumentException("guid");
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentException("name");

            InnerGuid = guid;
            Name = name;
        }

        /// <summary>
        /// names must not be null, since its CurrentValue is read before any other check on it.
        /// </summary>
        internal ControlProgramTypeModel(Guid guid, LanguageValuesModel names)
        {
            if (guid == Guid.Empty)
                throw new ArgumentException("guid");
            if (string.IsNullOrWhiteSpace(names.CurrentValue))
                throw new ArgumentException("names");

            InnerGuid = guid;
            Names     = names;
        }

        public ControlProgramTypeModel(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentException("name");

            Name = name;
        }

        public ControlProgramTypeModel() {}
    }
}
