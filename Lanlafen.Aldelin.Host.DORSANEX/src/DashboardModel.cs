/*
 * Holds a full dashboard with its options, widgets and access settings, along with thinner
 * dashboard shapes.
 */
using System;
using System.Collections.Generic;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DashboardModel
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Options { get; set; }
        public bool IsGlobal { get; set; }
        public bool IsSingle { get; set; }
        public List<WidgetModel> Widgets { get; private set; }
        public long[] AccessGroupIds { get; set; }
        public bool AvailableToAll { get; set; }
        public string AccessGroupNames { get; set; }
        public DashboardModel()
        {
            // Both collections start empty. Widgets has a private setter, so callers add to this
            // list instead of replacing it.
            Widgets = new List<WidgetModel>();
            AccessGroupIds = Array.Empty<long>();
        }
    }

    /// <summary>
    /// Extends the thin id, name and global shape with the raw options string only.
    /// </summary>
    public class DashboardOptionsModel : DashboardThinModel
    {
        public string Options { get; set; }
    }

    public class DashboardThinModel
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public bool IsGlobal { get; set; }
    }
}
