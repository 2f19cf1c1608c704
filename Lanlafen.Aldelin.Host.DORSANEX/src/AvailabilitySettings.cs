/*
 * Records who may use an item: either everyone, or a set of groups kept as two parallel arrays of
 * SIDs and names. Access is decided only by SID overlap, and the names are carried alongside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Aldelin.Host.Security;

// ReSharper disable once CheckNamespace
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class AvailabilitySettings
    {
        public bool AvailableToAll { get; set; }
        public string[] GroupSIDs { get; set; }
        public string[] GroupNames { get; set; }

        /// <summary>
        /// Builds restricted settings. Null groups give empty arrays, so no group can ever match.
        /// </summary>
        public AvailabilitySettings(IEnumerable<Group> groups)
        {
            AvailableToAll = false;
            GroupSIDs = (groups ?? Array.Empty<Group>()).Select(grp => grp.SID).ToArray();
            GroupNames = (groups ?? Array.Empty<Group>()).Select(grp => grp.Name).ToArray();
        }

        public AvailabilitySettings()
        {
            AvailableToAll = true;
            GroupSIDs = Array.Empty<string>();
            GroupNames = Array.Empty<string>();
        }

        /// <summary>
        /// True when any given group's SID is in GroupSIDs, and false if either side is empty.
        /// AvailableToAll is not consulted here, so callers check it first.
        /// </summary>
        public bool HasMatchForAnyOf(IEnumerable<Group> groups)
        {
            return groups.Select(grp => grp.SID).Intersect(GroupSIDs).Any();
        }

    }
}
