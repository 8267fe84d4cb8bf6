/*
 * Renders a jqGrid: an empty table, an optional pager div and a script that calls jqGrid on the
 * table. Fluent calls append option strings to GridProperties in call order. Column names, the
 * column model, the sort options and hidegrid are added only at render time. The factory sets the
 * id before any other call, and Columns must have been called before rendering, since the script
 * reads GridColumns.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace Utopia.Web.Mvc.Controls.JqGrid
{
    public class JqGrid<TModel> : HtmlControl<JqGrid<TModel>, TModel>, IHtmlString
    {
        /// <summary>
        /// With id "users", the table gets "users-grid" and the pager "users-grid-pager".
        /// </summary>
        private const string GridIdSuffix  = "-grid";
        private const string PagerIdSuffix = "-grid-pager";

        #region Properties
        /// <summary>
        /// Each entry is one finished "key: value" JavaScript option.
        /// </summary>
        private List<string> GridProperties    { get; set; }
        private ColumnFactory GridColumns      { get; set; }
        /// <summary>
        /// Decides whether the pager div is written.
        /// </summary>
        private bool ShowPager             { get; set; }
        /// <summary>
        /// Rendered as jqGrid's hidegrid option.
        /// </summary>
        private bool ShowCollapseButton    { get; set; }
        #endregion

        #region Methods
        public JqGrid(HtmlHelper<TModel> htmlHelper) : base(htmlHelper)
        {
            GridProperties = new List<string>();
        }

        public JqGrid<TModel> Columns(Action<ColumnFactory> action)
        {
            // Each call replaces any earlier column set.
            GridColumns = new ColumnFactory();

            action(GridColumns);

            return this;
        }

        public JqGrid<TModel> Caption(string caption)
        {
            // Encoding keeps quotes in the caption from ending the JavaScript string.
            GridProperties.Add("caption: '" + HttpUtility.JavaScriptStringEncode(caption) + "'");

            return this;
        }

        public JqGrid<TModel> CollapseButton()
        {
            ShowCollapseButton = true;

            return this;
        }

        public JqGrid<TModel> Pager()
        {
            ShowPager = true;

            // Reads the id at call time, so an id set later would not be reflected here.
            GridProperties.Add("pager: '#" + Attributes["id"] + PagerIdSuffix + "'");

            return this;
        }

        public JqGrid<TModel> DataType(JqGridDataType dataType)
        {
            // The enum name is lowercased and quoted, as jqGrid takes this option as a string, so
            // Json becomes 'json'.
            GridProperties.Add("datatype: '" + dataType.ToString().ToLower() + "'");

            return this;
        }

        public JqGrid<TModel> DataType(string function)
        {
            // The text is written unquoted, so it must be valid JavaScript such as a function
            // name.
            GridProperties.Add("datatype: " + function);

            return this;
        }

        public JqGrid<TModel> AutoWidth()
        {
            GridProperties.Add("autowidth: true");

            return this;
        }

        public JqGrid<TModel> PageSize(int size)
        {
            GridProperties.Add("rowNum: " + size);

            return this;
        }

        public JqGrid<TModel> PageSizeList(params int[] list)
        {
            // PageSizeList(10, 20, 50) gives "rowList: [10, 20, 50]".
            GridProperties.Add("rowList: [" + string.Join(", ", list) + "]");

            return this;
        }

        public JqGrid<TModel> ShowRecordCount(string format = "Total Records: {2}")
        {
            GridProperties.Add("viewrecords: true");

            // The braces in the format go through unchanged for jqGrid to fill in.
            GridProperties.Add("recordtext: '" + HttpUtility.JavaScriptStringEncode(format) + "'");

            return this;
        }

        public JqGrid<TModel> OnDoubleClickRow(string function)
        {
            // Written unquoted, so the handler must be JavaScript source.
            GridProperties.Add("ondblClickRow: " + function);

            return this;
        }

        public string ToHtmlString()
        {
            var html = new StringBuilder();

            CreateTable(html);

            CreatePager(html);

            CreateJavaScript(html);

            // Wrapping and unwrapping returns the built string unchanged.
            return MvcHtmlString.Create(html.ToString()).ToHtmlString();
        }

        private void CreateTable(StringBuilder html)
        {
            var table = new TagBuilder("table");

            table.Attributes["id"] = Attributes["id"] + GridIdSuffix;

            // The table is emitted empty; its content comes from the script below.
            html.AppendLine(table.ToString(TagRenderMode.Normal));
        }

        private void CreatePager(StringBuilder html)
        {
            if (!ShowPager)
            {
                return;
            }

            var div = new TagBuilder("div");

            div.Attributes["id"] = Attributes["id"] + PagerIdSuffix;

            html.AppendLine(div.ToString(TagRenderMode.Normal));
        }

        private void CreateJavaScript(StringBuilder html)
        {
            html.AppendLine("<script type=\"text/javascript\">");

            // The selector repeats the "-grid" suffix, so it must stay in step with GridIdSuffix.
            html.AppendLine("$('#" + Attributes["id"] + "-grid').jqGrid({");

            // Added after the fluent options, so columns always follow them in the option list.
            GridProperties.Add("colNames: [" + GridColumns.RenderCaptions() + "]");

            GridProperties.Add("colModel: [" + GridColumns.RenderModel() + "]");

            // Adds two entries when a column has a sort order and none otherwise.
            GridProperties.AddRange(GridColumns.RenderSortBy());

            // Always emitted, so the grid's collapse button is hidden unless CollapseButton was
            // called.
            GridProperties.Add("hidegrid: " + ShowCollapseButton.ToString().ToLower());

            // Joining with separators avoids a trailing comma after the last option.
            html.AppendLine(string.Join(",\r\n", GridProperties));

            html.AppendLine("});");

            html.AppendLine("</script>");
        }
        #endregion
    }
}
