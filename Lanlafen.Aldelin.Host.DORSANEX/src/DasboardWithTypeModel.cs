/*
 * Copies a dashboard's id, name and global flag from its thin model and attaches the widget type
 * string supplied by the caller.
 */
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DasboardWithTypeModel
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public bool IsGlobal { get; set; }
        public string WidgetType { get; set; }
        public DasboardWithTypeModel()
        {
        }

        /// <summary>
        /// The widget type does not come from the thin model and is stored exactly as passed.
        /// </summary>
        public DasboardWithTypeModel(DashboardThinModel model, string widgetType)
        {
            Id = model.Id;
            Name = model.Name;
            IsGlobal = model.IsGlobal;
            WidgetType = widgetType;
        }
    }
}
