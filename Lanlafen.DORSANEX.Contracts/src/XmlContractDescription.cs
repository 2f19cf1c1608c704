/*
 * Defines the XML-serializable tree that describes a contract. A description root holds service,
 * data and enum records; services hold operations, and operations hold parameters. XmlSerializer
 * writes the arrays as repeated elements, except enum members, which sit inside one members
 * wrapper element. Every class gives value equality: names compare ordinally and child arrays
 * compare in order, so callers must build the arrays in a stable order. Hash codes fold the
 * children with XOR, which ignores order and so stays consistent with that equality.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
    /// <summary>
    /// Serialized as a description element with repeated service, data and enum children directly
    /// beneath it, with no wrapper elements.
    /// </summary>
    [XmlRoot("description")]
    public class XmlContractDescription : IEquatable<XmlContractDescription>
    {
        [XmlElement("service")]
        public XmlServiceDescription[] Services { get; set; }

        [XmlElement("data")]
        public XmlDataDescription[] Datas { get; set; }

        [XmlElement("enum")]
        public XmlEnumDescription[] Enums { get; set; }

        public bool Equals(XmlContractDescription other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Because && binds tighter than ||, each array test reads: both are IsNullOrEmpty, or
            // neither is and SequenceEqual holds. This guard keeps SequenceEqual away from arrays
            // for which IsNullOrEmpty is true. Elements are compared through each element type's
            // own Equals.
            return (Services.IsNullOrEmpty() && other.Services.IsNullOrEmpty() || !Services.IsNullOrEmpty() && !other.Services.IsNullOrEmpty() && Services.SequenceEqual(other.Services)) && 
                   (Datas.IsNullOrEmpty() && other.Datas.IsNullOrEmpty() || !Datas.IsNullOrEmpty() && !other.Datas.IsNullOrEmpty() && Datas.SequenceEqual(other.Datas)) && 
                   (Enums.IsNullOrEmpty() && other.Enums.IsNullOrEmpty() || !Enums.IsNullOrEmpty() && !other.Enums.IsNullOrEmpty() && Enums.SequenceEqual(other.Enums));
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires an exact runtime type match, so through this overload a derived-class
            // instance never equals a base instance.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((XmlContractDescription) obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiplication by 397 wrap on overflow instead of throwing in a
            // checked build.
            unchecked
            {
                // XOR of the element hashes does not depend on order and gives 0 for an
                // IsNullOrEmpty array, matching Equals, which treats all such arrays alike. An
                // element that appears twice cancels itself out to 0.
                var hashCode = (Services.IsNullOrEmpty() ? 0 : Services.Aggregate(0, (r, x) => r ^ x.GetHashCode()));
                // Worked example: if the services fold gives 5 and the data fold gives 3, hashCode
                // becomes 5*397 ^ 3 = 1985 ^ 3 = 1986.
                hashCode = (hashCode*397) ^ (Datas.IsNullOrEmpty() ? 0 : Datas.Aggregate(0, (r, x) => r ^ x.GetHashCode()));
                hashCode = (hashCode*397) ^ (Enums.IsNullOrEmpty() ? 0 : Enums.Aggregate(0, (r, x) => r ^ x.GetHashCode()));
                return hashCode;
            }
        }
    }

    /// <summary>
    /// Stored in Datas, it is written as a data element with a name attribute and repeated property
    /// children.
    /// </summary>
    [XmlType("data")]
    public class XmlDataDescription : IEquatable<XmlDataDescription>
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlElement("property")]
        public XmlPropertyDescription[] Properties { get; set; }

        public bool Equals(XmlDataDescription other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // string.Equals is ordinal and case-sensitive, and two null names count as equal.
            return string.Equals(Name, other.Name) && 
                (Properties.IsNullOrEmpty() && other.Properties.IsNullOrEmpty() || !Properties.IsNullOrEmpty() && !other.Properties.IsNullOrEmpty() && Properties.SequenceEqual(other.Properties));
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((XmlDataDescription) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return ((Name != null ? Name.GetHashCode() : 0)*397) ^ (Properties.IsNullOrEmpty() ? 0 : Properties.Aggregate(0, (r, x) => r ^ x.GetHashCode()));
            }
        }
    }

    [XmlType("enum")]
    public class XmlEnumDescription : IEquatable<XmlEnumDescription>
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// XmlArray wraps the members in a single members element, unlike the other collections
        /// here, which repeat directly under their parent.
        /// </summary>
        [XmlArray("members")]
        public XmlMemberDescription[] Members { get; set; }

        public bool Equals(XmlEnumDescription other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return string.Equals(Name, other.Name) &&
                (Members.IsNullOrEmpty() && other.Members.IsNullOrEmpty() || !Members.IsNullOrEmpty() && !other.Members.IsNullOrEmpty() && Members.SequenceEqual(other.Members));
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((XmlEnumDescription) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return ((Name != null ? Name.GetHashCode() : 0)*397) ^ (Members.IsNullOrEmpty() ? 0 : Members.Aggregate(0, (r, x) => r ^ x.GetHashCode()));
            }
        }
    }

    [XmlType("operation")]
    public class XmlOperationDescription : IEquatable<XmlOperationDescription>
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// The return type string is written as the returns attribute, and it takes part in
        /// equality and hashing along with Name and Parameters.
        /// </summary>
        [XmlAttribute("returns")]
        public string Type { get; set; }

        [XmlElement("parameter")]
        public XmlOperationParameterDescription[] Parameters { get; set; }

        public bool Equals(XmlOperationDescription other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Name, return type and the parameter sequence all take part, and parameters are
            // compared in array order.
            return string.Equals(Name, other.Name) && string.Equals(Type, other.Type) && 
                (Parameters.IsNullOrEmpty() && other.Parameters.IsNullOrEmpty() || !Parameters.IsNullOrEmpty() && !other.Parameters.IsNullOrEmpty() && Parameters.SequenceEqual(other.Parameters));
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((XmlOperationDescription) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (Name != null ? Name.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (Type != null ? Type.GetHashCode() : 0);
                // Parameter hashes are folded with XOR, so reordering the parameters leaves this
                // hash unchanged even though it changes Equals.
                hashCode = (hashCode*397) ^ (Parameters.IsNullOrEmpty() ? 0 : Parameters.Aggregate(0, (r, x) => r ^ x.GetHashCode()));
                return hashCode;
            }
        }
    }

    [XmlType("service")]
    public class XmlServiceDescription : IEquatable<XmlServiceDescription>
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// Operations are written as repeated operation elements directly inside the service
        /// element.
        /// </summary>
        [XmlElement("operation")]
        public XmlOperationDescription[] Operations { get; set; }

        public bool Equals(XmlServiceDescription other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return string.Equals(Name, other.Name) && 
                (Operations.IsNullOrEmpty() && other.Operations.IsNullOrEmpty() || !Operations.IsNullOrEmpty() && !other.Operations.IsNullOrEmpty() && Operations.SequenceEqual(other.Operations));
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((XmlServiceDescription) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Uses the same scheme as the data and enum records: the name hash times 397,
                // XORed with the folded child hashes.
                return ((Name != null ? Name.GetHashCode() : 0)*397) ^ (Operations.IsNullOrEmpty() ? 0 : Operations.Aggregate(0, (r, x) => r ^ x.GetHashCode()));
            }
        }
    }
}
