/*
 * Holds a widget's id, options, grid position, size, scrollbar flag and name, copied from the
 * widget entity.
 */
using System;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class WidgetModel
    {
        public long Id { get; set; }
        public string Options { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool ShouldUseScrollbar { get; set; }
        public string Name { get; set; }
        public WidgetModel()
        {
        }

        /// <summary>
        /// A null widget is rejected. Every field is copied as is, with no validation of position
        /// or size.
        /// </summary>
        public WidgetModel(Widget widget)
        {
            if (widget is null)
            {
                throw new ArgumentNullException(nameof(widget));
            }

            Id = widget.Id;
            Options = widget.Options;
            X = widget.X;
            Y = widget.Y;
            Width = widget.Width;
            Height = widget.Height;
            ShouldUseScrollbar = widget.ShouldUseScrollbar;
            Name = widget.Name;
        }
    }
}
