using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Utopia.Web.Mvc.Controls.JqGrid
{
    /// <summary>
    /// Collects the grid columns. Their order sets both colNames and colModel, which jqGrid pairs
    /// by position.
    /// </summary>
    public class ColumnFactory
    {
        internal List<ColumnBuilder> Columns { get; set; }

        public ColumnFactory()
        {
            Columns = new List<ColumnBuilder>();
        }

        public ColumnBuilder Add(string name)
        {
            var columnBuilder = new ColumnBuilder(name);

            Columns.Add(columnBuilder);

            return columnBuilder;
        }

        internal string RenderCaptions()
        {
            // Aggregate without a seed throws on an empty list, so at least one column is
            // required. Captions "A" and "B" give 'A', 'B', and each is escaped for a JavaScript
            // string, so "Ann's" gives 'Ann\u0027s'.
            return "'" + Columns.Select(c => HttpUtility.JavaScriptStringEncode(c.ColumnCaption)).Aggregate((a, b) => a + "', '" + b) + "'";
        }

        internal string RenderModel()
        {
            var render = Columns.Select(c => "{" + c.Render() + "}").ToList();

            return string.Join(",\r\n", render);
        }

        /// <summary>
        /// Only the first column marked with SortBy is used. Later marks are ignored. With no mark,
        /// no sort options are added.
        /// </summary>
        internal string[] RenderSortBy()
        {
            var sortedBy = Columns.FirstOrDefault(c => c.SortOrder != null);

            if (sortedBy == null)
            {
                return new string[]{};
            }

            return new[]
                   {
                       "sortname: '" + sortedBy.Properties["name"] + "'",
                       "sortorder: '" + sortedBy.SortOrder.ToString().ToLower() + "'"
                   };
        }
    }
}
