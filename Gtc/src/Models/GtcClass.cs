/*
 * Plain data object for one class node: identifiers and names, a link to a parent node, its
 * attached properties, its class type and change details, with no behaviour of its own.
 */
using System;
using System.Collections.Generic;

namespace Gtc.Models
{
    public class GtcClass
    {
        public DateTime ModifiedDate { get; set; }

        public string VendorId { get; set; }

        /// <summary>
        /// Refers to another GtcClass, so nodes can chain upward into a hierarchy.
        /// </summary>
        public GtcClass VendorParent { get; set; }

        public string VendorNodeName { get; set; }

        public string VendorPreferredName { get; set; }

        public string VendorIcon { get; set; }

        public IReadOnlyCollection<GtcProperty> Properties { get; set; }

        /// <summary>
        /// Stays Undefined, the enum's first member, unless set.
        /// </summary>
        public GtcClassType ClassType { get; set; }

        public bool ProductsAllow { get; set; }

        public string ChangeType { get; set; }

    }
}
