/*
 * Pairs a setting's SID with its value, boxed as object.
 */
using System;

namespace DORSANEX.Core.Settings
{
    public class SimpleSetting
    {
        public Guid SID { get; set; }

        public object Value { get; set; }
    }
}
