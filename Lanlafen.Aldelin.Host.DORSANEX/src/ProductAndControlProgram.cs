/*
 * Pairs a technology version and operation with an optional control program version, and reaches
 * product, product version and control program through the chain of those objects, so each derived
 * property is null whenever a link in the chain is null. Equality and hashing use the technology
 * version, the operation and the derived control program, not the control program version itself.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ProductAndControlProgram: IEquatable<ProductAndControlProgram>
    {
        /// <summary>
        /// Reads through TechnologyVersion.Technology on each access, so it reflects whatever those
        /// objects currently hold.
        /// </summary>
        public ProductVersion? ProductVersion => TechnologyVersion?.Technology.ProductVersion;

        public ReferenceBookOfProducts? Product => ProductVersion?.Product;

        public ReferenceBookOfControlPrograms? ControlProgram => ControlProgramVersion?.ControlProgram;

        public TechnologyVersion TechnologyVersion { get; }

        public TechnologyOperation TechnologyOperation { get; }

        public VersionOfControlProgram? ControlProgramVersion { get; }

        /// <summary>
        /// Requires the exact same runtime type, so a subclass instance never equals a base
        /// instance even with identical fields.
        /// </summary>
        public override bool Equals(object? obj)
        {
            if(obj == null)
            {
                return false;
            }
            if(ReferenceEquals(this, obj))
            {
                return true;
            }
            if(obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((ProductAndControlProgram) obj);
        }

        public bool Equals(ProductAndControlProgram? other)
        {
            if(other == null)
            {
                return false;
            }
            if(ReferenceEquals(this, other))
            {
                return true;
            }
            // Comparing ControlProgram rather than ControlProgramVersion makes two pairs that
            // differ only in the version of one control program equal; two pairs with no control
            // program version both compare null and match.
            return Equals(TechnologyVersion, other.TechnologyVersion) && Equals(ControlProgram, other.ControlProgram) && Equals(TechnologyOperation, other.TechnologyOperation);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Uses the same three values as Equals, so equal instances hash alike; a null
                // member contributes 0, and multiplying by 397 keeps swapped values from
                // cancelling under XOR.
                return ((TechnologyVersion != null ? TechnologyVersion.GetHashCode() : 0) * 397) ^ (TechnologyOperation != null ? TechnologyOperation.GetHashCode() : 0) ^ (ControlProgram != null ? ControlProgram.GetHashCode() : 0);
            }
        }

        public ProductAndControlProgram(TechnologyOperation technologyOperation, TechnologyVersion technologyVersion, VersionOfControlProgram? controlProgramVersion)
        {
            TechnologyOperation = technologyOperation;
            ControlProgramVersion = controlProgramVersion;
            TechnologyVersion = technologyVersion;
        }
    }
}
