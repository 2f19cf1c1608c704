/*
 * One personal shift: its work center, operator, start and optional end. All members are required,
 * so End must be set explicitly, even when it is null.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [JsonExcludeTypeInfo]
    public class PersonalShiftDto
    {
        public required long Id { get; set; }
        public required IdNameModel WorkCenter { get; set; }
        public required PersonnelInfoDto Operator { get; set; }
        public required DateTimeOffset Start { get; set; }
        public required DateTimeOffset? End { get; set; }
    }
}
