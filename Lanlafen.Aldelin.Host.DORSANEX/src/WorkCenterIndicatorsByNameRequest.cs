/*
 * Asks for indicators by name across work centers. Both arrays default to empty, never null.
 */
#nullable enable
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class WorkCenterIndicatorsByNameRequest
    {
        public long[] WorkCenterIds { get; set; } = [];
        public string[] IndicatorNames { get; set; } = [];
    }
}
#nullable disable
