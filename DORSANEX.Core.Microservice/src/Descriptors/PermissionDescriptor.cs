/*
 * Permission key paired with its display name, equal when both strings match exactly.
 */
using System;
using System.Collections.Generic;

namespace DORSANEX.Core.Microservice.Descriptors
{
    public class PermissionDescriptor
    {
        public string Key { get; set; }

        public string DisplayName { get; set; }

        public PermissionDescriptor(string key, string displayName)
        {
            Key = key;
            DisplayName = displayName;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Both strings compare by ordinal, case-sensitive rules, so "Read" and "read" are
            // different permissions.
            return obj is PermissionDescriptor permissionDescriptor &&
                   string.Equals(Key, permissionDescriptor.Key, StringComparison.Ordinal) &&
                   string.Equals(DisplayName, permissionDescriptor.DisplayName, StringComparison.Ordinal);
        }

        public override int GetHashCode()
        {
            int hashCode = 871617442;
            // A null Key or DisplayName contributes 0; the arithmetic wraps on overflow because C#
            // is unchecked by default.
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Key);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(DisplayName);
            return hashCode;
        }
    }
}
