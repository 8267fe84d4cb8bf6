/*
 * Collects one jqGrid column's colModel options as name/value pairs, plus a caption and an
 * optional sort order kept outside the rendered options. Render turns the pairs into JavaScript
 * object members.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Utopia.Web.Mvc.Controls.JqGrid
{
    public class ColumnBuilder
    {
        internal Dictionary<string, object> Properties { get; set; }
        internal string ColumnCaption                  { get; set; }
        internal SortOrder? SortOrder                  { get; set; }

        public ColumnBuilder(string name)
        {
            // The name entry is set first and is the key that sort settings refer to.
            Properties = new Dictionary<string, object> { { "name", name } };

            // The defaults can be overridden by later fluent calls: index and caption equal to the
            // name, width 150 and left alignment.
            SetDefaults(name);
        }

        public ColumnBuilder Alignment(Alignment alignment)
        {
            Properties["align"] = alignment.ToString().ToLower();

            return this;
        }

        public ColumnBuilder Caption(string caption)
        {
            ColumnCaption = caption;

            return this;
        }

        public ColumnBuilder Hidden()
        {
            Properties["hidden"] = true;

            return this;
        }

        public ColumnBuilder Index(string index)
        {
            Properties["index"] = index;

            return this;
        }

        public ColumnBuilder SortBy(SortOrder order)
        {
            // Kept outside Properties because sortname and sortorder are grid-level options, not
            // colModel entries.
            SortOrder = order;

            return this;
        }

        public ColumnBuilder Width(int width)
        {
            Properties["width"] = width;

            return this;
        }

        internal string Render()
        {
            // Each pair becomes key: value, for example name: 'Id' and width: 150, joined by ", ".
            var render = Properties.Select(c => c.Key + ": " + FormatValue(c.Value)).ToList();

            return string.Join(", ", render);
        }

        private void SetDefaults(string columnName)
        {
            Index(columnName);

            Caption(columnName);

            Width(150);

            Alignment(Mvc.Alignment.Left);
        }

        private static string FormatValue(object value)
        {
            // Strings are quoted, while other values are lowercased, so true becomes the
            // JavaScript literal true.
            return value is string ? "'" + value + "'" : value.ToString().ToLower();
        }
    }
}
