/*
 * Marks code with the major.minor version in which it should be removed; build and revision are
 * set to zero.
 */
using System;

namespace Lanlafen.Aldelin.Host.Base.Attributes
{
    public class ObsoleteVersionAttribute : Attribute
    {
        public ObsoleteVersionAttribute(int major, int minor)
        {
            ShouldBeRemovedVersion = new Version(major, minor, 0, 0);
        }

        public Version ShouldBeRemovedVersion { get; }
    }
}
