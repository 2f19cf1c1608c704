/*
 * Holds the period covered, the reference-book totals, and per-period counts of added control
 * programs, products and technologies, plus argument names.
 */
#nullable enable
using System;
using DORSANEX.Core.Localization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Lanlafen.DORSANEX.Common;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ReferenceBookUpdatingData
    {
        public DateTimeOffset From { get; set; }
        public DateTimeOffset Until { get; set; }
        public int TotalControlProgramCount { get; set; }
        public int TotalProductCount { get; set; }
        public int TotalTechnologyCount { get; set; }
        /// <summary>
        /// Nothing in this class links the length of the arrays below to PeriodCount. Whoever fills
        /// the model must keep them consistent.
        /// </summary>
        public int PeriodCount { get; set; }
        public int[] AddedControlProgramCountInLastPeriods { get; set; }
        public int[] AddedProductCountInLastPeriods { get; set; }
        public int[] AddedTechnologyCountInLastPeriods { get; set; }
        public string[] ArgumentNames { get; set; }
    }
}
