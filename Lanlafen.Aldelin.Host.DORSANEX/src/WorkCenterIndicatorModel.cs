/*
 * Pairs a work center id with an indicator id and name. Both are required, so an object
 * initializer must set them.
 */
using Lanlafen.DORSANEX.Host.Contracts;
#nullable enable
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class WorkCenterIndicatorModel
    {
        public required long WorkCenterId { get; set; }
        public required Lanlafen.DORSANEX.Host.Contracts.IdNameModel Indicator { get; set; }
    }
}
#nullable disable
