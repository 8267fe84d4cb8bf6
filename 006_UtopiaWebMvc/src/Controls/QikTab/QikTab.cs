/*
 * Renders a nav element holding a list of tabs supplied through Tabs, marking one of them active.
 * The active index defaults to 0, so the first tab is active unless ActiveTab is called, and Tabs
 * must be called before rendering.
 */
using System;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace Utopia.Web.Mvc.Controls.QikTab
{
    public class QikTab<TModel> : HtmlControl<QikTab<TModel>, TModel>, IHtmlString
    {
        #region Properties
        private int ActiveTabIndex         { get; set; }
        private TabFactory ControlTabs     { get; set; }
        #endregion

        #region Methods
        public QikTab(HtmlHelper<TModel> htmlHelper) : base(htmlHelper)
        {
        }

        public QikTab<TModel> ActiveTab(int index)
        {
            // An index outside the tab list leaves every tab unmarked.
            ActiveTabIndex = index;

            return this;
        }

        public QikTab<TModel> Tabs(Action<TabFactory> action)
        {
            // Each call replaces the earlier set of tabs.
            ControlTabs = new TabFactory();

            action(ControlTabs);

            return this;
        }

        public string ToHtmlString()
        {
            var html = new StringBuilder();

            html.AppendLine("<nav class=\"tabs\">");

            html.AppendLine("<ul>");

            // RenderTabs ends each li with a line break, so Append is enough here.
            html.Append(ControlTabs.RenderTabs(ActiveTabIndex));

            html.AppendLine("</ul>");

            html.AppendLine("</nav>");

            return MvcHtmlString.Create(html.ToString()).ToHtmlString();
        }
        #endregion
    }
}
